using System;

namespace ViewerControls
{
    /// <summary>
    /// Toggle button for the move pad over the volume window; each click while not deactivated
    /// flips the checked state and reports the new value.
    /// </summary>
    public class MoveControl : ToggleButtonControl
    {
        public event Action<bool> MovingEnabling;

        public MoveControl() : base(global::ViewerControls.Properties.Resources.Arrows, "Move")
        {
        }

        protected override void OnToggled(bool isChecked)
        {
            if (MovingEnabling != null) MovingEnabling(isChecked);
        }

        /// <summary>
        /// Clears the highlight without raising MovingEnabling.
        /// </summary>
        public void SwitchOff()
        {
            SetChecked(false);
        }
    }
}
