/*
 * Event data for a spin-box action: the kind of action, and a position that senders set to -1
 * except for NewPosition.
 */
namespace SliceTrackBar
{
  public class ButtonsEditEventArgs
  {
    public ActionType actionType;
    public double newPosition;

    public ButtonsEditEventArgs(ActionType type, double position)
    {
      actionType = type;
      newPosition = position;
    }

    public enum ActionType
    {
      ButtonUp,
      ButtonDown,
      NewPosition,
      UpdateFinish
    }
  }
}
