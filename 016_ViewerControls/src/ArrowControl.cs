/*
 * A single flat button showing a left or right arrow, chosen once in the constructor, that
 * forwards its clicks as ClickEvent.
 */
using System.Windows.Forms;
using ViewerControls.Properties;

namespace ViewerControls
{
    public partial class ArrowControl : UserControl
    {
        public ArrowControl(bool isLeft)
        {
            InitializeComponent();

            if (isLeft)
                Button.Image = Resources.ArrowLeft;
            else
                Button.Image = Resources.ArrowRight;
        }


        public event System.Action ClickEvent;


        private void Button_Click(object sender, System.EventArgs e)
        {
            // With no subscriber the click is simply dropped.
            if (ClickEvent != null)
            {
                ClickEvent();
            }
        }
    }
}
