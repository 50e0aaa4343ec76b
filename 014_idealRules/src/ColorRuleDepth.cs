/*
 * A colour rule that, in depth view, labels its scale in millimetres from a set minimum to a set
 * maximum; otherwise it keeps the base percentage scale.
 */
using System.Windows.Forms;
using System.Drawing;
using Dictionary;

namespace idealRules
{
	public class ColorRuleDepth : ColorRule
	{
		private bool _IsDepthView;
		private float _ColorMin;
		private float _ColorMax;
        /// <summary>
        /// The base constructor has already run CustomizeScaleUnits with depth view off. These 0 to
        /// 10 defaults apply once IsDepthView or SetMinMaxDepth runs.
        /// </summary>
        public ColorRuleDepth() : base() 
		{
			_ColorMin = 0;
			_ColorMax = 10;
		}

		public bool IsDepthView
		{
			set
			{
                _IsDepthView = value;
				CustomizeScaleUnits();
			}
		}

		protected override void CustomizeScaleUnits()
		{
            if (_IsDepthView)
			{
				// Max is passed first, just as the base class passes 100 before 0.
				scale.SetDisplayedMinMaxValues(_ColorMax, _ColorMin);
				scale.Unit = Dictionary.Languages.Unit.GuiResource.mm;
				scale.LabelFont = new Font("Arial", 11.33f, GraphicsUnit.Pixel);
			}
			else
				base.CustomizeScaleUnits();
        }

		public void SetMinMaxDepth(float l1, float l2)
		{
			_ColorMin = l1;
			_ColorMax = l2;
			
			CustomizeScaleUnits();
			
			isValidBuffer = false;
			Invalidate();
        }

        public override void UpdateGui()
		{
            base.UpdateGui();
			scale.Unit = Dictionary.Languages.Unit.GuiResource.mm;
            this.Invalidate();
        }
	}
}
