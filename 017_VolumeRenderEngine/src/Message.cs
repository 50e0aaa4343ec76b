/*
 * Defines the engine's message base type, a queue that holds messages between producers and the
 * engine, and the concrete messages for mouse input, display settings, planes, start of rendering,
 * closing and aborting. Each message stores its type and the tick count at creation, and two
 * messages count as equal whenever their types match. Producers call PushMessage; a consumer can
 * test for a pending type with ContainsMessageType and then take the newest message of that type
 * with GetLastMessageOfType, which also drops every other queued message of that type. All queue
 * access goes through a lock on the shared list, so pushing and taking may happen on different
 * threads.
 */
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using DataSetLoading;

namespace VolumeRenderEngine
{
    /// <summary>
    /// <para> abstract for message for engine exchange </para>
    /// </summary>
    public class Message: System.IEquatable<Message>
    {
        MessageType messageType;
        long timeStamp;
        public MessageType MessageType
        {
            get { return messageType; }
        }
        public long TimeStamp
        {
            get { return timeStamp; }
        }

        public Message(MessageType type) 
        {
            messageType = type;
            // DateTime.Now.Ticks counts 100-nanosecond units, but the clock behind it updates more
            // coarsely, so messages created close together can carry the same stamp.
            timeStamp = System.DateTime.Now.Ticks;
        }
        /// <summary>
        /// Only the type is compared, never the stamp or payload. List.Contains and List.Remove use
        /// this through IEquatable, so they match any queued message of the same type.
        /// </summary>
        public bool Equals(Message other)
        { 
            return MessageType == other.MessageType;
        }   
    }

    /// <summary>
    /// <para> Queue of messages for engine </para>
    /// </summary>
    public class MessageQueue
    {
        /// <summary>
        /// The list is both the storage and the lock object for every queue method. 50 is only the
        /// starting capacity; the list grows past it.
        /// </summary>
        protected List<Message> messageQueue = new List<Message>(50);

        /// <summary>
        /// Messages keep their arrival order, and several of one type may be queued at once.
        /// </summary>
        public void PushMessage(Message m)
        {
            lock (messageQueue)
            {
                messageQueue.Add(m);
            }
        }
        public bool ContainsMessageType(MessageType type)
        {
            bool result;
            lock (messageQueue)
            {
                // A fresh probe message of the wanted type stands in for a search key: by the
                // type-only Equals, it matches any queued message of that type, whatever its
                // payload.
                result = messageQueue.Contains(new Message(type));
            }
            return result;
        }
        /// <summary>
        /// Returns null when the queue is empty or holds no message of the type. Example: queue
        /// [Threshold t=5, Gain t=3, Threshold t=9] and type Threshold gives the t=9 message and
        /// leaves [Gain].
        /// </summary>
        public Message GetLastMessageOfType(MessageType type)
        {
            Message messageres = null;
            lock (messageQueue)
            {
                if (messageQueue.Count > 0)
                {
                    bool IsFirstMessage = true;
                    for (int i = 0; i < messageQueue.Count; i++)
                    {
                        Message m = messageQueue[i];
                        if (m != null && m.MessageType == type)
                        {
                            // The first match seeds the result, so later matches have something to
                            // compare stamps with.
                            if (IsFirstMessage)
                            {
                                messageres = m;
                                IsFirstMessage = false;
                            }
                            else if (m.TimeStamp > messageres.TimeStamp)
                            {
                                messageres = m;
                            }
                        }
                    }
                    // The nested lock in ClearQueueOfMessageType is taken by the same thread,
                    // which C# lock allows. Clearing here discards older messages of the type so
                    // they are not handled later.
                    ClearQueueOfMessageType(type);
                }
            }
            return messageres;
        }
        private void ClearQueueOfMessageType(MessageType type)
        {
            lock (messageQueue)
            {
                // Walking from the end keeps indices not yet visited valid when an entry is
                // removed.
                for (int i = messageQueue.Count - 1; i >= 0; i--)
                {
                    Message m = messageQueue[i];
                    if (m == null)
                    {
                        // Null entries are dropped whatever type is being cleared.
                        messageQueue.RemoveAt(i);
                        continue;
                    }
                    if (m.MessageType == type)
                        messageQueue.Remove(m);
                }
            }
        }
        public void ClearQueue()
        {
            lock (messageQueue)
            {
                // Drops every pending message of every type.
                messageQueue.Clear();
            }
        }
    }

    /// <summary>
    /// Base for messages that carry a screen point along with their type.
    /// </summary>
    public abstract class CoordinateMessage : Message
    {
        public Point EventCoordinate
        {
            get;
            protected set;
        }

        public CoordinateMessage(MessageType type, Point coord)
            : base(type)
        {
            EventCoordinate = coord;
        }
    }
    /// <summary>
    /// Adds the mouse button to the point; only the button-down message derives from it.
    /// </summary>
    public abstract class MouseButtonTargetMessage : CoordinateMessage
    {
        public MouseButtons MouseButton
        {
            get;
            protected set;
        }
        public MouseButtonTargetMessage(MessageType type, MouseButtons button, Point coord)
            : base(type, coord)
        {
            MouseButton = button;
        }
    }
    public class MouseButtonDownMessage : MouseButtonTargetMessage
    {
        public MouseButtonDownMessage(MouseButtons button, Point coord)
            : base(MessageType.MouseButtonDown, button, coord) { }
    }
    public class MouseDraggingMessage : CoordinateMessage
    {
        public MouseDraggingMessage(Point coord)
            : base(MessageType.MouseDragging, coord) { }
    }
    /// <summary>
    /// Carries the point but no button, unlike the button-down message.
    /// </summary>
    public class MouseButtonUpMessage : CoordinateMessage
    {
        public MouseButtonUpMessage(Point coord) : base(MessageType.MouseButtonUp, coord) { }
    }
    public class MouseWheelMessage : Message
    {
        public bool IsForvard
        {
            get;
            protected set;
        }
        /// <summary>
        /// The flag gives the wheel direction; no step count is carried.
        /// </summary>
        public MouseWheelMessage(bool forward) : base(MessageType.MouseWheel)
        {
            IsForvard = forward;
        }
    }

    /// <summary>
    /// <para> Message for change a new colormap </para>
    /// </summary>
    public class ColorMapMessage : Message
    {
        /// <summary>
        /// The colormap style
        /// </summary>
        public ColorMapStyle ColorMapStyle
        {
            get;
            protected set;
        }
        /// <summary>
        /// Color map in the form "main color"_"counter color"
        /// </summary>
        public byte[,] ColorMap
        {
            get;
            protected set;
        }

        /// <summary>
        /// The colormap style
        /// </summary>
        public ColorMapMessage(ColorMapStyle style)
            : base(MessageType.ColorMap)
        {
            // A null ColorMap marks this form as naming a style rather than supplying a table.
            this.ColorMapStyle = style;
            this.ColorMap = null;
        }

        /// <summary>
        /// Color map in the form "main color"_"counter color"
        /// </summary>
        public ColorMapMessage(byte[,] colormap)
            : base(MessageType.ColorMap)
        {
            // ColorMapStyle is left at its enum default here, so the table form is told apart from
            // the style form by ColorMap being non-null.
            this.ColorMap = colormap;
        }
    }
    /// <summary>
    /// <para> Message for change threshold </para>
    /// </summary>
    public class ThresholdMessage : Message
    {
        /// <summary>
        /// New nonzero lower threshold value
        /// </summary>
        public float NewThreshold
        {
            get;
            protected set;
        }

        public bool IsDefect
        {
            get;
            protected set;
        }

        public ThresholdMessage(float newThreshold, bool isDefect)
            : base(MessageType.Threshold)
        {
            // IsDefect is stored with the threshold so one message type can carry either
            // threshold.
            this.NewThreshold = newThreshold;
            IsDefect = isDefect;
        }
    }
    /// <summary>
    /// <para> Message for change opacity </para>
    /// </summary>
    public class OpacityMessage : Message
    {
        /// <summary>
        /// New nonzero opacity value
        /// </summary>
        public float NewOpacity
        {
            get;
            protected set;
        }
        public OpacityMessage(float newOpacity)
            : base(MessageType.Opacity)
        {
            this.NewOpacity = newOpacity;
        }
    }
    /// <summary>
    /// <para> Message for change gain </para>
    /// </summary>
    public class GainMessage : Message
    {
        /// <summary>
        /// New nonzero gain value
        /// </summary>
        public float NewGain
        {
            get;
            protected set;
        }
        public GainMessage(float newGain)
            : base(MessageType.Gain)
        {
            this.NewGain = newGain;
        }
    }
    /// <summary>
    /// Carries a label for each of the three axes; any of them may be null, since nothing here
    /// checks them.
    /// </summary>
    public class AxesTextMessage : Message
    {
        /// <summary>
        /// New X axis text
        /// </summary>
        public string XText
        {
            get;
            protected set;
        }
        /// <summary>
        /// New Y axis text
        /// </summary>
        public string YText
        {
            get;
            protected set;
        }
        /// <summary>
        /// New Z axis text
        /// </summary>
        public string ZText
        {
            get;
            protected set;
        }
        public AxesTextMessage(string xtext, string ytext, string ztext)
            : base(MessageType.AxesText)
        {
            XText = xtext;
            YText = ytext;
            ZText = ztext;
        }
    }
    /// <summary>
    /// <para> Message for check if vissible origin arrows </para>
    /// </summary>
    public class OriginArrowsMessage : Message
    {
        /// <summary>
        /// New mode
        /// </summary>
        public bool Visible
        {
            get;
            protected set;
        }

        /// <summary>
        /// The flag is the requested visibility of the origin arrows.
        /// </summary>
        public OriginArrowsMessage(bool visible)
            : base(MessageType.OriginArrows)
        {
            Visible = visible;
        }
    }

    /// <summary>
    /// Message for changing render mode
    /// </summary>
    public class RenderModeMessage : Message
    {
        /// <summary>
        /// New mode
        /// </summary>
        public RenderModeEnum Mode
        {
            get;
            protected set;
        }

        public RenderModeMessage(RenderModeEnum mode)
            : base(MessageType.RenderMode)
        {
            Mode = mode;
        }
    }

    /// <summary>
    /// Message for changing gate mode
    /// </summary>
    public class GateModeMessage : Message
    {
        public GateModeType GateModeType
        {
            get;
            protected set;
        }

        public GateModeMessage(GateModeType type)
            : base(MessageType.GateMode)
        {
            this.GateModeType = type;
        }
    }
    public class SlicesMessage : Message
    {
        public bool Enable
        {
            get;
            protected set;
        }
        public SlicesMessage(bool enable) : base(MessageType.Slices)
        {
            this.Enable = enable;
        }
    }
    /// <summary>
    /// Pairs a gated-plane selection with whether it should be visible.
    /// </summary>
    public class GatedPlanesMessage : Message
    {
        /// <summary>
        /// New gated planes
        /// </summary>
        public GatedPlanesEnum Planes
        {
            get;
            protected set;
        }
        /// <summary>
        /// New gated visibility
        /// </summary>
        public bool Visible
        {
            get;
            protected set;
        }
        public GatedPlanesMessage(GatedPlanesEnum planes, bool visible)
            : base(MessageType.GatedPlanes)
        {
            Planes = planes;
            Visible = visible;
        }
    }
    /// <summary>
    /// Holds one of two payloads, chosen by the constructor: a single Position when IsPlane is
    /// true, or a PosStart to PosEnd range when it is false. The fields of the other form stay at
    /// 0.
    /// </summary>
    public class PlaneMoveMessage : Message
    {
        public GatedPlanesEnum Planes { get; protected set; }
        public bool IsPlane { get; protected set; }
        public float Position { get; protected set; }
        public float PosStart { get; protected set; }
        public float PosEnd { get; protected set; }

        /// <summary>
        /// Single-position form: IsPlane is true, PosStart and PosEnd stay 0.
        /// </summary>
        public PlaneMoveMessage(GatedPlanesEnum plane, float position)
            : base(MessageType.PlaneMove)
        {
            Planes = plane;
            IsPlane = true;
            Position = position;
        }
        /// <summary>
        /// Range form: IsPlane is false and Position stays 0. The order of start and end is not
        /// checked.
        /// </summary>
        public PlaneMoveMessage(GatedPlanesEnum plane, float posStart, float posEnd)
            : base(MessageType.PlaneMove)
        {
            Planes = plane;
            IsPlane = false;
            PosStart = posStart;
            PosEnd = posEnd;
        }
    }
    /// <summary>
    /// Message for defects activation
    /// </summary>
    public class DefectsMessage : Message
    {
        public bool Enable
        {
            get;
            protected set;
        }
        /// <summary>
        /// The flag turns defect display on or off.
        /// </summary>
        public DefectsMessage(bool enable)
            : base(MessageType.Defects)
        {
            Enable = enable;
        }
    }

    /// <summary>
    /// Bundles the initial size, threshold, opacity, gain, upper defect threshold and axis labels
    /// so one message can start rendering. Which constructor is used sets IsOneSlice.
    /// </summary>
    public class StartRenderingMessage : Message
    {
        public bool IsOneSlice
        {
            get;
            protected set;
        }
        public Size NewSize
        {
            get;
            protected set;
        }
        public float NewThreshold
        {
            get;
            protected set;
        }
        public float NewOpacity
        {
            get;
            protected set;
        }
        public float NewGain
        {
            get;
            protected set;
        }
        public float NewThresholdDefectUp
        {
            get;
            protected set;
        }
        public string XText
        {
            get;
            protected set;
        }
        public string YText
        {
            get;
            protected set;
        }
        public string ZText
        {
            get;
            protected set;
        }

        /// <summary>
        /// Volume form: IsOneSlice is false and the three axis labels are set.
        /// </summary>
        public StartRenderingMessage(Size newSize, float newThreshold, float newOpacity,
            float newGain, float newThresholdDefectUp, string xtext, string ytext, string ztext)
            : base(MessageType.StartRendering)
        {
            IsOneSlice = false;
            NewSize = newSize;
            NewThreshold = newThreshold;
            NewOpacity = newOpacity;
            NewGain = newGain;
            NewThresholdDefectUp = newThresholdDefectUp;
            XText = xtext;
            YText = ytext;
            ZText = ztext;
        }
        /// <summary>
        /// Single-slice form: IsOneSlice is true and the axis labels stay null.
        /// </summary>
        public StartRenderingMessage(Size newSize, float newThreshold, float newOpacity,
            float newGain, float newThresholdDefectUp)
            : base(MessageType.StartRendering)
        {
            IsOneSlice = true;
            NewSize = newSize;
            NewThreshold = newThreshold;
            NewOpacity = newOpacity;
            NewGain = newGain;
            NewThresholdDefectUp = newThresholdDefectUp;
        }
    }

    /// <summary>
    /// Carries nothing but its type and stamp; the type alone is the request.
    /// </summary>
    public class CloseFileMessage : Message
    {
        public CloseFileMessage()
            : base(MessageType.CloseFile)
        { }
    }

    /// <summary>
    /// Like CloseFileMessage, it has no payload. The queue keeps only the newest message of a type,
    /// so several aborts collapse into one.
    /// </summary>
    public class AbortMessage : Message
    {
        public AbortMessage() : base(MessageType.Abort) { }
    }
}
