using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ViewerControls
{
    public partial class VolumeMoveControl : UserControl
    {
        #region buttons hover variables

        /// <summary>
        /// True from DeactivateEvents until ActivateEvents. It blocks hover changes, the start of a
        /// press, and Move on each tick, but not the stopping of the timer on release.
        /// </summary>
        private Boolean isFreezed = false;
        /// <summary>
        /// One hover flag per button, read by that button's Paint handler to pick the hover or the
        /// normal image. Only the MouseEnter and MouseLeave handlers change them.
        /// </summary>
        private Boolean leftEntered = false;
        private Boolean rightEntered = false;
        private Boolean upEntered = false;
        private Boolean upLeftEntered = false;
        private Boolean upRightEntered = false;
        private Boolean downEntered = false;
        private Boolean downLeftEntered = false;
        private Boolean downRightEntered = false;
        private Boolean zoomInEntered = false;
        private Boolean zoomOutEntered = false;

        #endregion buttons hover variables

        #region Button function release - down

        //this timer allow to manage the maintain of the function on the correspond button
        protected Timer timer = new Timer();

        #endregion Button function release - down

        #region constructor

        /// <summary>
        /// InitializeComponent creates the ten buttons and wires their Paint, Mouse and Resize
        /// handlers. The timer is only given its interval here and starts on the first press. A
        /// Windows Forms timer ticks on the UI thread, so Move handlers run there and never
        /// overlap. Its real rate is bounded by the system timer resolution, commonly well above 5
        /// ms, so the number of Move events per second is not fixed.
        /// </summary>
        public VolumeMoveControl()
        {
            //creat and initialise the componants of the user control
            InitializeComponent();

            //set the interval for the timer
            timer.Interval = 5;
        }

        #endregion constructor

        #region activate - deactivate events
        /// <summary>
        /// active the events of the control
        /// </summary>
        public void ActivateEvents()
        {
            // Only clears the flag. A button still held resumes its Move events on the next tick,
            // and hover flags keep the values they had when the control was frozen.
            isFreezed = false;
        }

        /// <summary>
        /// unactive the events of the control
        /// </summary>
        public void DeactivateEvents()
        {
            // Only sets the flag. A running timer keeps ticking and a hover flag that is true
            // stays true, so that hover image remains until a MouseLeave after ActivateEvents.
            isFreezed = true;
        }
        
        #endregion activate - deactivate events
        
        #region resize and locate the buttons

        /// <summary>
        /// event when the controler resize : resize and locate all the buttons
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VolumeMoveControl_Resize(object sender, EventArgs e)
        {
            //width is directed by hight : width is the same like hight
            this.Width = this.Height;

            //take the 1/3 of the higth of the control
            int pixels = this.Height / 3;

            #region resize

            //width is hight
            leftButton.Width = leftButton.Height = pixels;
            // Setting Width to Height raises Resize again whenever the width changes. The nested
            // pass finds them equal and changes nothing more. Integer division drops Height % 3
            // pixels, e.g. Height 100 gives 33-pixel cells covering 99 of the 100 pixels.
            rightButton.Width = rightButton.Height = pixels;
            upButton.Width = upButton.Height = pixels;
            upLeftButton.Width = upLeftButton.Height = pixels;
            upRightButton.Width = upRightButton.Height = pixels;
            downButton.Width = downButton.Height = pixels;
            downLeftButton.Width = downLeftButton.Height = pixels;
            downRightButton.Width = downRightButton.Height = pixels;

            //width is the same
            zoomInButton.Width = pixels;
            // The zoom buttons keep the full cell width so they line up with the middle column.
            zoomOutButton.Width = pixels;

            //height is directed by width : height is 1/2 width
            zoomInButton.Height = pixels / 2;
            // pixels / 2 truncates, so an odd cell size loses one pixel row, e.g. 33 gives two
            // halves of 16.
            zoomOutButton.Height = pixels / 2;

            #endregion resize

            #region locate

            // Grid columns and rows start at 0, pixels and 2 * pixels. With Height 150, pixels is
            // 50 and every position matches the designer layout.
            leftButton.Location = new Point(0, pixels);
            rightButton.Location = new Point(2 * pixels, pixels);
            upButton.Location = new Point(pixels, 0);
            upLeftButton.Location = new Point(0, 0);
            upRightButton.Location = new Point(2 * pixels, 0);
            downButton.Location = new Point(pixels, 2 * pixels);
            downLeftButton.Location = new Point(0, 2 * pixels);
            downRightButton.Location = new Point(2 * pixels, 2 * pixels);

            // The two zoom buttons share the centre cell, zoom in on its top half and zoom out on
            // its bottom half.
            zoomInButton.Location = new Point(pixels, pixels);
            // 1.5 * pixels is truncated to int. With pixels 50 this gives 75, so the halves span
            // 50..75 and 75..100 exactly. With pixels 33 it gives 49, so zoom in spans 33..49 and
            // zoom out 49..65, leaving the last row of the centre cell uncovered.
            zoomOutButton.Location = new Point(pixels, (int)(1.5*pixels));

            #endregion locate
        }
    
        #endregion resize and locate the buttons

        #region buttons  Hover

        //the left button uses the leftHover image when the mouse enter in it
        private void leftButton_MouseEnter(object sender, EventArgs e)
        {
            // Enter and Leave are both ignored while frozen, so a flag set before DeactivateEvents
            // is not cleared by a leave during the freeze.
            if (isFreezed == false)
            {
                this.leftEntered = true;
                // Refresh repaints at once, so leftButton_Paint reads the flag just set instead of
                // waiting for the next invalidation.
                this.leftButton.Refresh();
            }
        }

        //restore the left button with the left image when the mouse exits
        private void leftButton_MouseLeave(object sender, EventArgs e)
        {
            if (isFreezed == false)
            {
                this.leftEntered = false;
                // Repaints with the normal image straight away.
                this.leftButton.Refresh();
            }
        }

        //the right button uses the rightHover image when the mouse enter in it
        private void rightButton_MouseEnter(object sender, EventArgs e)
        {
            if (isFreezed == false)
            {
                this.rightEntered = true;
                this.rightButton.Refresh();
            }
        }

        //restore the right button with the right image when the mouse exits
        private void rightButton_MouseLeave(object sender, EventArgs e)
        {
            if (isFreezed == false)
            {
                this.rightEntered = false;
                this.rightButton.Refresh();
            }
        }

        //the up button uses the upHover image when the mouse enter in it
        private void upButton_MouseEnter(object sender, EventArgs e)
        {
            if (isFreezed == false)
            {
                this.upEntered = true;
                this.upButton.Refresh();
            }
        }

        //restore the up button with the up image when the mouse exits
        private void upButton_MouseLeave(object sender, EventArgs e)
        {
            if (isFreezed == false)
            {
                this.upEntered = false;
                this.upButton.Refresh();
            }
        }

        //the up left button uses the upLeftHover image when the mouse enter in it
        private void upLeftButton_MouseEnter(object sender, EventArgs e)
        {
            if (isFreezed == false)
            {
                this.upLeftEntered = true;
                this.upLeftButton.Refresh();
            }
        }

        //restore the up left button with the up left image when the mouse exits
        private void upLeftButton_MouseLeave(object sender, EventArgs e)
        {
            if (isFreezed == false)
            {
                this.upLeftEntered = false;
                this.upLeftButton.Refresh();
            }
        }

        //the up right button uses the upRightHover image when the mouse enter in it
        private void upRightButton_MouseEnter(object sender, EventArgs e)
        {
            if (isFreezed == false)
            {
                this.upRightEntered = true;
                this.upRightButton.Refresh();
            }
        }

        //restore the up right button with the up right image when the mouse exits
        private void upRightButton_MouseLeave(object sender, EventArgs e)
        {
            if (isFreezed == false)
            {
                this.upRightEntered = false;
                this.upRightButton.Refresh();
            }
        }

        //the down button uses the downHover image when the mouse enter in it
        private void downButton_MouseEnter(object sender, EventArgs e)
        {
            if (isFreezed == false)
            {
                this.downEntered = true;
                this.downButton.Refresh();
            }
        }

        //restore the down button with the down image when the mouse exits
        private void downButton_MouseLeave(object sender, EventArgs e)
        {
            if (isFreezed == false)
            {
                this.downEntered = false;
                this.downButton.Refresh();
            }
        }

        //the down left button uses the downLeftHover on when the mouse enter in it
        private void downLeftButton_MouseEnter(object sender, EventArgs e)
        {
            if (isFreezed == false)
            {
                this.downLeftEntered = true;
                this.downLeftButton.Refresh();
            }
        }

        //restore the down left button with the down left image when the mouse exits
        private void downLeftButton_MouseLeave(object sender, EventArgs e)
        {
            if (isFreezed == false)
            {
                this.downLeftEntered = false;
                this.downLeftButton.Refresh();
            }
        }

        //the down right button uses the downRightHover on when the mouse enter in it
        private void downRightButton_MouseEnter(object sender, EventArgs e)
        {
            if (isFreezed == false)
            {
                this.downRightEntered = true;
                this.downRightButton.Refresh();
            }
        }

        //restore the down right button with the down right image when the mouse exits
        private void downRightButton_MouseLeave(object sender, EventArgs e)
        {
            if (isFreezed == false)
            {
                this.downRightEntered = false;
                this.downRightButton.Refresh();
            }
        }

        //the zoom in button uses the zoomInHover image when the mouse enter in it
        private void zoomInButton_MouseEnter(object sender, EventArgs e)
        {
            // Uses the same freeze rule as the direction buttons; the flag picks zoomInHover in
            // zoomInButton_Paint.
            if (isFreezed == false)
            {
                this.zoomInEntered = true;
                this.zoomInButton.Refresh();
            }
        }

        //restore the zoom in button with the zoom in image when the mouse exits
        private void zoomInButton_MouseLeave(object sender, EventArgs e)
        {
            if (isFreezed == false)
            {
                this.zoomInEntered = false;
                this.zoomInButton.Refresh();
            }
        }

        //the zoom out button uses the zoomOutHover image when the mouse enter in it
        private void zoomOutButton_MouseEnter(object sender, EventArgs e)
        {
            // Uses the same freeze rule as the direction buttons; the flag picks zoomOutHover in
            // zoomOutButton_Paint.
            if (isFreezed == false)
            {
                this.zoomOutEntered = true;
                this.zoomOutButton.Refresh();
            }
        }

        //restore the zoom out button with the zoom out image when the mouse exits
        private void zoomOutButton_MouseLeave(object sender, EventArgs e)
        {
            if (isFreezed == false)
            {
                this.zoomOutEntered = false;
                this.zoomOutButton.Refresh();
            }
        }

        //method to paint the left button in Hover
        private void leftButton_Paint(object sender, PaintEventArgs e)
        {
            //if left button is hovered
            if (this.leftEntered)
                //draw left hover image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.leftHover, new Rectangle(0, 0, leftButton.Width, leftButton.Height));
            //left button is normal
            else
                //draw left clipped image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.left, new Rectangle(0, 0, leftButton.Width, leftButton.Height));
        }

        //method to paint the right button in Hover
        private void rightButton_Paint(object sender, PaintEventArgs e)
        {
            //if right button is hovered
            if (this.rightEntered)
                //draw right hover image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.rightHover, new Rectangle(0, 0, rightButton.Width, rightButton.Height));
            //right button is normal
            else
                //draw right clipped image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.right, new Rectangle(0, 0, rightButton.Width, rightButton.Height));
        }

        //method to paint the up button in Hover
        private void upButton_Paint(object sender, PaintEventArgs e)
        {
            //if up button is hovered
            if (this.upEntered)
                //draw up hover image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.upHover, new Rectangle(0, 0, upButton.Width, upButton.Height));
            //up button is normal
            else
                //draw up clipped image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.up, new Rectangle(0, 0, upButton.Width, upButton.Height));
        }

        //method to paint the up left button in Hover
        private void upLeftButton_Paint(object sender, PaintEventArgs e)
        {
            //if up left button is hovered
            if (this.upLeftEntered)
                //draw up left hover image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.upLeftHover, new Rectangle(0, 0, upLeftButton.Width, upLeftButton.Height));
            //up left button is normal
            else
                //draw up left clipped image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.upLeft, new Rectangle(0, 0, upLeftButton.Width, upLeftButton.Height));
        }

        //method to paint the up right button in Hover
        private void upRightButton_Paint(object sender, PaintEventArgs e)
        {
            //if up right button is hovered
            if (this.upRightEntered)
                //draw up right hover image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.upRightHover, new Rectangle(0, 0, upRightButton.Width, upRightButton.Height));
            //up right button is normal
            else
                //draw up right clipped image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.upRight, new Rectangle(0, 0, upRightButton.Width, upRightButton.Height));
        }

        //method to paint the down button in Hover
        private void downButton_Paint(object sender, PaintEventArgs e)
        {
            //if down button is hovered
            if (this.downEntered)
                //draw down hover image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.downHover, new Rectangle(0, 0, downButton.Width, downButton.Height));
            //down button is normal
            else
                //draw down clipped image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.down, new Rectangle(0, 0, downButton.Width, downButton.Height));
        }

        //method to paint the down left button in Hover
        private void downLeftButton_Paint(object sender, PaintEventArgs e)
        {
            //if down left button is hovered
            if (this.downLeftEntered)
                //draw down left hover image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.downLeftHover, new Rectangle(0, 0, downLeftButton.Width, downLeftButton.Height));
            //down left button is normal
            else
                //draw down left clipped image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.downLeft, new Rectangle(0, 0, downLeftButton.Width, downLeftButton.Height));
        }

        //method to paint the down right button in Hover
        private void downRightButton_Paint(object sender, PaintEventArgs e)
        {
            //if down right button is hovered
            if (this.downRightEntered)
                //draw down right hover image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.downRightHover, new Rectangle(0, 0, downRightButton.Width, downRightButton.Height));
            //down right button is normal
            else
                //draw down right clipped image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.downRight, new Rectangle(0, 0, downRightButton.Width, downRightButton.Height));
        }

        //method to paint the ZoomIn button in Hover
        private void zoomInButton_Paint(object sender, PaintEventArgs e)
        {
            //if ZoomIn button is hovered
            if (this.zoomInEntered)
                //draw ZoomIn hover image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.zoomInHover, new Rectangle(0, 0, zoomInButton.Width, zoomInButton.Height));
            //ZoomIn button is normal
            else
                //draw ZoomIn clipped image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.zoomIn, new Rectangle(0, 0, zoomInButton.Width, zoomInButton.Height));
        }

        //method to paint the ZoomOut button in Hover
        private void zoomOutButton_Paint(object sender, PaintEventArgs e)
        {
            //if ZoomOut button is hovered
            if (this.zoomOutEntered)
                //draw ZoomOut hover image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.zoomOutHover, new Rectangle(0, 0, zoomOutButton.Width, zoomOutButton.Height));
            //ZoomOut button is normal
            else
                //draw ZoomOut clipped image
                e.Graphics.DrawImage(ViewerControls.Properties.Resources.zoomOut, new Rectangle(0, 0, zoomOutButton.Width, zoomOutButton.Height));
        }

        #endregion buttons Hover

        #region Buttons function release - down

        #region LeftButton pressed

        /// <summary>
        /// occurs when the left button is move towards
        /// </summary>
        public event Action LeftButtonMove;
        /// <summary>
        /// occurs when the left button is not move anymore
        /// </summary>
        public event Action LeftButtonEnd;

        /// <summary>
        /// the left button pressed, when the left button is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void leftButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Each press adds this button's tick handler to the one timer that all ten buttons
            // share, and leftButton_MouseUp removes it again. The removal matches because two
            // delegates built from the same method on the same instance compare equal. Windows
            // Forms captures the mouse on press, so MouseUp reaches this button even if the
            // pointer has moved off it. Release is not checked against the freeze flag, so a press
            // begun before DeactivateEvents still stops the timer when it is let go.
            if (isFreezed == false)
            {
                //when timer counts for 5ms, call function timer_leftTick
                timer.Tick += new EventHandler(timer_leftTick);
                //start timer
                timer.Start();
            }
        }

        /// <summary>
        /// method that occurs every 5ms and that trig the left button pression actions in the main form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_leftTick(object sender, EventArgs e)
        {
            // The freeze flag is checked again on every tick. A button held while the control is
            // frozen keeps the timer running but raises no LeftButtonMove, and movement resumes on
            // the next tick if ActivateEvents is called before release.
            if (isFreezed == false)
            {
                //raise the LeftButtonMove event
                if (this.LeftButtonMove != null) this.LeftButtonMove();
            }
        }

        /// <summary>
        /// the left button released, when the left button is released
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void leftButton_MouseUp(object sender, MouseEventArgs e)
        {
            //stop timer
            timer.Stop();
            //dissconect the tick methode from the timer
            timer.Tick -= new EventHandler(timer_leftTick);

            //raise the LeftButtonEnd event
            if (this.LeftButtonEnd != null) this.LeftButtonEnd();
        }

        #endregion LeftButton pressed

        #region RightButton pressed

        /// <summary>
        /// occurs when the right button is move towards
        /// </summary>
        public event Action RightButtonMove;
        /// <summary>
        /// occurs when the right button is not move anymore
        /// </summary>
        public event Action RightButtonEnd;

        /// <summary>
        /// the right button pressed, when the right button is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rightButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Adds timer_rightTick to the shared timer; rightButton_MouseUp stops the timer and
            // removes it again.
            if (isFreezed == false)
            {
                //when timer counts for 5ms, call function timer_rightTick
                timer.Tick += new EventHandler(timer_rightTick);
                //start timer
                timer.Start();
            }
        }

        /// <summary>
        /// method that occurs every 5ms and that trig the right button pression actions in the main form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_rightTick(object sender, EventArgs e)
        {
            // Raises RightButtonMove on each tick while the button is held and the control is not
            // frozen.
            if (isFreezed == false)
            {
                //raise the RightButtonMove event
                if (this.RightButtonMove != null) this.RightButtonMove();
            }
        }

        /// <summary>
        /// the right button released, when the right button is released
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rightButton_MouseUp(object sender, MouseEventArgs e)
        {
            //stop timer
            timer.Stop();
            //dissconect the tick methode from the timer
            timer.Tick -= new EventHandler(timer_rightTick);

            //raise the RightButtonEnd event
            if (this.RightButtonEnd != null) this.RightButtonEnd();
        }

        #endregion RightButton pressed

        #region UpButton pressed

        /// <summary>
        /// occurs when the up button is move towards
        /// </summary>
        public event Action UpButtonMove;
        /// <summary>
        /// occurs when the up button is not move anymore
        /// </summary>
        public event Action UpButtonEnd;

        /// <summary>
        /// the up button pressed, when the up button is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void upButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Adds timer_upTick to the shared timer; upButton_MouseUp stops the timer and removes
            // it again.
            if (isFreezed == false)
            {
                //when timer counts for 5ms, call function timer_upTick
                timer.Tick += new EventHandler(timer_upTick);
                //start timer
                timer.Start();
            }
        }

        /// <summary>
        /// method that occurs every 5ms and that trig the up button pression actions in the main form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_upTick(object sender, EventArgs e)
        {
            // Raises UpButtonMove on each tick while the button is held and the control is not
            // frozen.
            if (isFreezed == false)
            {
                //raise the upButtonMove event
                if (this.UpButtonMove != null) this.UpButtonMove();
            }
        }

        /// <summary>
        /// the up button released, when the up button is released
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void upButton_MouseUp(object sender, MouseEventArgs e)
        {
            //stop timer
            timer.Stop();
            //dissconect the tick methode from the timer
            timer.Tick -= new EventHandler(timer_upTick);

            //raise the upButtonEnd event
            if (this.UpButtonEnd != null) this.UpButtonEnd();
        }

        #endregion UpButton pressed

        #region UpLeftButton pressed

        /// <summary>
        /// occurs when the up left button is move towards
        /// </summary>
        public event Action UpLeftButtonMove;
        /// <summary>
        /// occurs when the up left button is not move anymore
        /// </summary>
        public event Action UpLeftButtonEnd;

        /// <summary>
        /// the up left button pressed, when the up left button is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void upLeftButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Adds timer_upLeftTick to the shared timer; upLeftButton_MouseUp stops the timer and
            // removes it again.
            if (isFreezed == false)
            {
                //when timer counts for 5ms, call function timer_upLeftTick
                timer.Tick += new EventHandler(timer_upLeftTick);
                //start timer
                timer.Start();
            }
        }

        /// <summary>
        /// method that occurs every 5ms and that trig the up left button pression actions in the main form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_upLeftTick(object sender, EventArgs e)
        {
            // Raises UpLeftButtonMove on each tick while the button is held and the control is not
            // frozen.
            if (isFreezed == false)
            {
                //raise the upLeftButtonMove event
                if (this.UpLeftButtonMove != null) this.UpLeftButtonMove();
            }
        }

        /// <summary>
        /// the up left button released, when the up left button is released
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void upLeftButton_MouseUp(object sender, MouseEventArgs e)
        {
            //stop timer
            timer.Stop();
            //dissconect the tick methode from the timer
            timer.Tick -= new EventHandler(timer_upLeftTick);

            //raise the upLeftButtonEnd event
            if (this.UpLeftButtonEnd != null) this.UpLeftButtonEnd();
        }

        #endregion UpLeftButton pressed

        #region UpRightButton pressed

        /// <summary>
        /// occurs when the up right button is move towards
        /// </summary>
        public event Action UpRightButtonMove;
        /// <summary>
        /// occurs when the up right button is not move anymore
        /// </summary>
        public event Action UpRightButtonEnd;

        /// <summary>
        /// the up right button pressed, when the up right button is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void upRightButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Adds timer_upRightTick to the shared timer; upRightButton_MouseUp stops the timer
            // and removes it again.
            if (isFreezed == false)
            {
                //when timer counts for 5ms, call function timer_upRightTick
                timer.Tick += new EventHandler(timer_upRightTick);
                //start timer
                timer.Start();
            }
        }

        /// <summary>
        /// method that occurs every 5ms and that trig the up right button pression actions in the main form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_upRightTick(object sender, EventArgs e)
        {
            // Raises UpRightButtonMove on each tick while the button is held and the control is
            // not frozen.
            if (isFreezed == false)
            {
                //raise the upRightButtonMove event
                if (this.UpRightButtonMove != null) this.UpRightButtonMove();
            }
        }

        /// <summary>
        /// the up right button released, when the up right button is released
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void upRightButton_MouseUp(object sender, MouseEventArgs e)
        {
            //stop timer
            timer.Stop();
            //dissconect the tick methode from the timer
            timer.Tick -= new EventHandler(timer_upRightTick);

            //raise the upRightButtonEnd event
            if (this.UpRightButtonEnd != null) this.UpRightButtonEnd();
        }

        #endregion UpRightButton pressed

        #region DownButton pressed

        /// <summary>
        /// occurs when the down button is move towards
        /// </summary>
        public event Action DownButtonMove;
        /// <summary>
        /// occurs when the down button is not move anymore
        /// </summary>
        public event Action DownButtonEnd;

        /// <summary>
        /// the down button pressed, when the down button is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void downButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Adds timer_downTick to the shared timer; downButton_MouseUp stops the timer and
            // removes it again.
            if (isFreezed == false)
            {
                //when timer counts for 5ms, call function timer_downTick
                timer.Tick += new EventHandler(timer_downTick);
                //start timer
                timer.Start();
            }
        }

        /// <summary>
        /// method that occurs every 5ms and that trig the down button pression actions in the main form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_downTick(object sender, EventArgs e)
        {
            // Raises DownButtonMove on each tick while the button is held and the control is not
            // frozen.
            if (isFreezed == false)
            {
                //raise the downButtonMove event
                if (this.DownButtonMove != null) this.DownButtonMove();
            }
        }

        /// <summary>
        /// the down button released, when the down button is released
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void downButton_MouseUp(object sender, MouseEventArgs e)
        {
            //stop timer
            timer.Stop();
            //dissconect the tick methode from the timer
            timer.Tick -= new EventHandler(timer_downTick);

            //raise the downButtonEnd event
            if (this.DownButtonEnd != null) this.DownButtonEnd();
        }
        
        #endregion DownButton pressed

        #region DownLeftButton pressed

        /// <summary>
        /// occurs when the down left button is move towards
        /// </summary>
        public event Action DownLeftButtonMove;
        /// <summary>
        /// occurs when the down left button is not move anymore
        /// </summary>
        public event Action DownLeftButtonEnd;

        /// <summary>
        /// the down left button pressed, when the down left button is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void downLeftButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Adds timer_downLeftTick to the shared timer; downLeftButton_MouseUp stops the timer
            // and removes it again.
            if (isFreezed == false)
            {
                //when timer counts for 5ms, call function timer_downLeftTick
                timer.Tick += new EventHandler(timer_downLeftTick);
                //start timer
                timer.Start();
            }
        }

        /// <summary>
        /// method that occurs every 5ms and that trig the down left button pression actions in the main form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_downLeftTick(object sender, EventArgs e)
        {
            // Raises DownLeftButtonMove on each tick while the button is held and the control is
            // not frozen.
            if (isFreezed == false)
            {
                //raise the DownLeftButtonMove event
                if (this.DownLeftButtonMove != null) this.DownLeftButtonMove();
            }
        }

        /// <summary>
        /// the down left button released, when the down left button is released
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void downLeftButton_MouseUp(object sender, MouseEventArgs e)
        {
            //stop timer
            timer.Stop();
            //dissconect the tick methode from the timer
            timer.Tick -= new EventHandler(timer_downLeftTick);

            //raise the DownLeftButtonEnd event
            if (this.DownLeftButtonEnd != null) this.DownLeftButtonEnd();
        }

        #endregion DownLeftButton pressed

        #region DownRightButton pressed

        /// <summary>
        /// occurs when the down right button is move towards
        /// </summary>
        public event Action DownRightButtonMove;
        /// <summary>
        /// occurs when the down right button is not move anymore
        /// </summary>
        public event Action DownRightButtonEnd;

        /// <summary>
        /// the down right button pressed, when the down right button is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void downRightButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Adds timer_downRightTick to the shared timer; downRightButton_MouseUp stops the
            // timer and removes it again.
            if (isFreezed == false)
            {
                //when timer counts for 5ms, call function timer_downRightTick
                timer.Tick += new EventHandler(timer_downRightTick);
                //start timer
                timer.Start();
            }
        }

        /// <summary>
        /// method that occurs every 5ms and that trig the down right button pression actions in the main form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_downRightTick(object sender, EventArgs e)
        {
            // Raises DownRightButtonMove on each tick while the button is held and the control is
            // not frozen.
            if (isFreezed == false)
            {
                //raise the DownRightButtonMove event
                if (this.DownRightButtonMove != null) this.DownRightButtonMove();
            }
        }

        /// <summary>
        /// the down right button released, when the down right button is released
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void downRightButton_MouseUp(object sender, MouseEventArgs e)
        {
            //stop timer
            timer.Stop();
            //dissconect the tick methode from the timer
            timer.Tick -= new EventHandler(timer_downRightTick);

            //raise the DownRightButtonEnd event
            if (this.DownRightButtonEnd != null) this.DownRightButtonEnd();
        }

        #endregion DownRightButton pressed

        #region ZoomInButton pressed

        /// <summary>
        /// occurs when the ZoomIn button is move towards
        /// </summary>
        public event Action ZoomInButtonMove;
        /// <summary>
        /// occurs when the ZoomIn button is not move anymore
        /// </summary>
        public event Action ZoomInButtonEnd;

        /// <summary>
        /// the ZoomIn button pressed, when the ZoomIn button is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zoomInButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Adds timer_zoomInTick to the shared timer; zoomInButton_MouseUp stops the timer and
            // removes it again.
            if (isFreezed == false)
            {
                //when timer counts for 5ms, call function timer_zoomInTick
                timer.Tick += new EventHandler(timer_zoomInTick);
                //start timer
                timer.Start();
            }
        }

        /// <summary>
        /// method that occurs every 5ms and that trig the ZoomIn button pression actions in the main form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_zoomInTick(object sender, EventArgs e)
        {
            // Raises ZoomInButtonMove on each tick while the button is held and the control is not
            // frozen, so zooming repeats for as long as it is held.
            if (isFreezed == false)
            {
                //raise the zoomInButtonMove event
                if (this.ZoomInButtonMove != null) this.ZoomInButtonMove();
            }
        }

        /// <summary>
        /// the ZoomIn button released, when the ZoomIn button is released
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zoomInButton_MouseUp(object sender, MouseEventArgs e)
        {
            //stop timer
            timer.Stop();
            //dissconect the tick methode from the timer
            timer.Tick -= new EventHandler(timer_zoomInTick);

            //raise the zoomInButtonEnd event
            if (this.ZoomInButtonEnd != null) this.ZoomInButtonEnd();
        }

        #endregion ZoomInButton pressed

        #region ZoomOutButton pressed

        /// <summary>
        /// occurs when the ZoomOut button is move towards
        /// </summary>
        public event Action ZoomOutButtonMove;
        /// <summary>
        /// occurs when the ZoomOut button is not move anymore
        /// </summary>
        public event Action ZoomOutButtonEnd;

        /// <summary>
        /// the ZoomOut button pressed, when the ZoomOut button is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zoomOutButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Adds timer_zoomOutTick to the shared timer; zoomOutButton_MouseUp stops the timer
            // and removes it again.
            if (isFreezed == false)
            {
                //when timer counts for 5ms, call function timer_zoomOutTick
                timer.Tick += new EventHandler(timer_zoomOutTick);
                //start timer
                timer.Start();
            }
        }

        /// <summary>
        /// method that occurs every 5ms and that trig the ZoomOut button pression actions in the main form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_zoomOutTick(object sender, EventArgs e)
        {
            // Raises ZoomOutButtonMove on each tick while the button is held and the control is
            // not frozen, so zooming repeats for as long as it is held.
            if (isFreezed == false)
            {
                //raise the zoomOutButtonMove event
                if (this.ZoomOutButtonMove != null) this.ZoomOutButtonMove();
            }
        }

        /// <summary>
        /// the ZoomOut button released, when the ZoomOut button is released
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zoomOutButton_MouseUp(object sender, MouseEventArgs e)
        {
            //stop timer
            timer.Stop();
            //dissconect the tick methode from the timer
            timer.Tick -= new EventHandler(timer_zoomOutTick);

            //raise the zoomOutButtonEnd event
            if (this.ZoomOutButtonEnd != null) this.ZoomOutButtonEnd();
        }

        #endregion ZoomOutButton pressed

        #endregion Buttons function release - down
    }
}
