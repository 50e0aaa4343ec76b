using System;

namespace ViewerControls
{
    /// <summary>
    /// Toggle button for the origin arrows in the volume window; each click while not deactivated
    /// flips the checked state and reports the new value.
    /// </summary>
    public class OriginSystemControl : ToggleButtonControl
    {
        public event Action<bool> OriginSystemEnabling;

        public OriginSystemControl() : base(global::ViewerControls.Properties.Resources.Origin, "Origin System")
        {
        }

        protected override void OnToggled(bool isChecked)
        {
            if (OriginSystemEnabling != null) OriginSystemEnabling(isChecked);
        }

        /// <summary>
        /// Reset clears the highlight and InitState sets it (the volume view draws its origin
        /// arrows from the start), neither raising OriginSystemEnabling.
        /// </summary>
        public void Reset()
        {
            SetChecked(false);
        }

        public void InitState()
        {
            SetChecked(true);
        }
    }
}
