// Stand-in for video playback, which MonoGame does not implement on DesktopGL (its Video and
// VideoPlayer throw NotImplementedException). A Video is read from its placeholder .xnb by the
// reader below and holds a blank frame at the video's size; the VideoPlayer moves its State as
// the console's player does and hands out the playing video's frame.
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public sealed class Video
    {
        internal Texture2D Frame;
    }

    /// <summary>
    /// Named in the placeholder .xnb files as "Microsoft.Xna.Framework.Media.VideoReader, ObteVan".
    /// Their data is the width and height of the video, each an Int32.
    /// </summary>
    public sealed class VideoReader : ContentTypeReader<Video>
    {
        protected override Video Read(ContentReader input, Video existingInstance)
        {
            IGraphicsDeviceService graphics = (IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            return new Video { Frame = new Texture2D(graphics.GraphicsDevice, input.ReadInt32(), input.ReadInt32()) };
        }
    }

    public sealed class VideoPlayer
    {
        private Video video;

        public MediaState State { get; private set; }

        public void Play(Video video)
        {
            this.video = video;
            State = MediaState.Playing;
        }

        public void Pause()
        {
            if (State == MediaState.Playing) State = MediaState.Paused;
        }

        public void Resume()
        {
            if (State == MediaState.Paused) State = MediaState.Playing;
        }

        public void Stop()
        {
            State = MediaState.Stopped;
        }

        public Texture2D GetTexture()
        {
            return video == null ? null : video.Frame;
        }
    }
}
