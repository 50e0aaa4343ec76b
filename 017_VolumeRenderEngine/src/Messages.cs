/*
 * Message classes for a window resize, scan-view sizes and overview visibility; each tags itself
 * with its MessageType through the Message base constructor. Setters are protected, so outside
 * code only reads the values fixed at construction.
 */
using System.Drawing;

namespace VolumeRenderEngine
{
    public class WindowSizeMessage : Message
    {
        public Size NewSize { get; protected set; }
        public WindowSizeMessage(Size newSize) : base(MessageType.WindowSize)
        {
            this.NewSize = newSize;
        }
    }
    public class ActualScanSizeMessage : Message
    {
        public WindowEnum ActualScan { get; protected set; }
        public Size NewVSize { get; protected set; }
        public Size NewXSize { get; protected set; }
        public Size NewYSize { get; protected set; }
        public Size NewZSize { get; protected set; }

        /// <summary>
        /// Stores newSize only in the property matching window; the other three stay Size.Empty, 0
        /// by 0. XYZVolume matches no case, so it leaves all four empty.
        /// </summary>
        public ActualScanSizeMessage(WindowEnum window, Size newSize)
            : base(MessageType.ActualScanSize)
        {
            this.ActualScan = window;
            switch (window)
            {
                case WindowEnum.Volume: this.NewVSize = newSize; break;
                case WindowEnum.XScan: this.NewXSize = newSize; break;
                case WindowEnum.YScan: this.NewYSize = newSize; break;
                case WindowEnum.ZScan: this.NewZSize = newSize; break;
            }
        }
        /// <summary>
        /// Sets all four sizes at once and marks the message XYZVolume, the case the single-window
        /// constructor does not fill.
        /// </summary>
        public ActualScanSizeMessage(Size vSize, Size xSize, Size ySize, Size zSize)
            : base(MessageType.ActualScanSize)
        {
            this.ActualScan = WindowEnum.XYZVolume;
            this.NewVSize = vSize;
            this.NewXSize = xSize;
            this.NewYSize = ySize;
            this.NewZSize = zSize;
        }
    }
    public class VolumeOverviewMessage : Message
    {
        public bool Visible { get; protected set; }
        public VolumeOverviewMessage(bool visible)
            : base(MessageType.VolumeOverview)
        {
            this.Visible = visible;
        }
    }
}
