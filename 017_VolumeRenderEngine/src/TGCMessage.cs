/*
 * Wraps a float TGC value in a message tagged MessageType.TGC.
 */
namespace VolumeRenderEngine
{
	public class TGCMessage : Message
	{
		/// <summary>
		/// Only this class or subclasses can reassign it.
		/// </summary>
		public float NewTGC { get; protected set; }

		public TGCMessage(float newTGC) : base(MessageType.TGC)
		{
			NewTGC = newTGC;
		}
	}
}
