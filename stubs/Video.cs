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
        public int Width { get; internal set; }
        public int Height { get; internal set; }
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
            Video video = new Video { Width = input.ReadInt32(), Height = input.ReadInt32() };
            IGraphicsDeviceService graphics = (IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            video.Frame = new Texture2D(graphics.GraphicsDevice, video.Width, video.Height);
            return video;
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
