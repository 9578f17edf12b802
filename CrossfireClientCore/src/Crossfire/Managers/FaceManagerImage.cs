namespace Crossfire.Managers
{
    using System.Drawing;
    using System.IO;

    using CrossfireCore.ServerInterface;

    /// <summary>
    /// Face manager that turns received image bytes into GDI+ Image objects.
    /// </summary>
    public class FaceManagerImage : CrossfireCore.Managers.FaceManagement.FaceDataManager<Image>
    {
        public FaceManagerImage(SocketConnection Connection, MessageBuilder Builder, MessageHandler Handler)
            : base(Connection, Builder, Handler)
        {
        }

        /// <summary>
        /// The format is detected from the bytes. Data that is not a supported image makes
        /// Image.FromStream throw ArgumentException.
        /// </summary>
        protected override Image CreateImage(byte[] ImageData)
        {
            // The stream stays open for the lifetime of the image, as GDI+ requires.
            var stream = new MemoryStream(ImageData);
            return Image.FromStream(stream);
        }
    }
}
