/*
 * Runs a timed tapping game in which six images bounce around the page, each wrapped in a Nave
 * that moves it by rewriting its Margin. A 50 ms timer moves all six, and a 1 s timer counts down
 * from 60. Each tap adds 10 points and sends the tapped image back to its start. When the
 * countdown reaches zero the score is shown and the round restarts from the start positions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Windows.Threading;

namespace AlienAttack
{
    public partial class MainPage : PhoneApplicationPage
    {
        Nave nave001;
        Nave nave002;
        Nave nave003;
        Nave nave004;
        Nave nave005;
        Nave nave006;

        /// <summary>
        /// Seconds left in the round; dtTempo_Tick counts it down and both reset methods set it
        /// back to 60.
        /// </summary>
        int time = 60;
        double points = 0;

        public MainPage()
        {
            InitializeComponent();
            DispatcherTimer dt = new DispatcherTimer();
            dt.Interval = TimeSpan.FromMilliseconds(50);
            dt.Tick += new EventHandler(dt_Tick);
            dt.Start();

            DispatcherTimer dtTempo = new DispatcherTimer();
            dtTempo.Interval = TimeSpan.FromSeconds(1);
            dtTempo.Tick += new EventHandler(dtTempo_Tick);
            dtTempo.Start();



            // Every image's Tap goes to the single handler img_Tap, which finds the matching
            // wrapper by comparing the sender.
            nave001 = new Nave();
            nave001.thisNave = nave01;
            nave01.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(img_Tap);
            
            nave002 = new Nave();
            nave002.thisNave = nave02;
            nave02.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(img_Tap);
            
            nave003 = new Nave();
            nave003.thisNave = nave03;
            nave03.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(img_Tap);
            
            nave004 = new Nave();
            nave004.thisNave = nave04;
            nave04.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(img_Tap);
            
            nave005 = new Nave();
            nave005.thisNave = nave05;
            nave05.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(img_Tap);
            
            nave006 = new Nave();
            nave006.thisNave = nave06;
            nave06.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(img_Tap);

            // Called only after all six wrappers have their image, since Initialize reads each
            // image's current Margin.
            Initializator();
        }

        private void Initializator()
        {
            // Each pair shifts the image from its layout position; for example (-190, 10) moves it
            // 190 pixels left and 10 down.
            nave001.Initialize(-190, 10);
            nave002.Initialize(160, 290);
            nave003.Initialize(-130, 90);
            nave004.Initialize(60, 390);
            nave005.Initialize(120, 90);
            nave006.Initialize(0, 690);
            points = 0;
            time = 60;
            txtPoint.Text = points + " Points";
            txtTempo.Text = time.ToString();
        }

        /// <summary>
        /// Restores the saved start margins without applying the offsets again, whereas calling
        /// Initialize a second time would add them onto the current margin.
        /// </summary>
        private void ResetAll()
        {
            nave001.Reset();
            nave002.Reset();
            nave003.Reset();
            nave004.Reset();
            nave005.Reset();
            nave006.Reset();
            points = 0;
            time = 60;
            txtPoint.Text = points + " Points";
            txtTempo.Text = time.ToString();
            
        }

        void img_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            points = points + 10;
            txtPoint.Text = points + " Points";

            if (nave01.Equals(sender))
            { nave001.Reset(); }
            else if (nave02.Equals(sender))
            { nave002.Reset(); }
            else if (nave03.Equals(sender))
            { nave003.Reset(); }
            else if (nave04.Equals(sender))
            { nave004.Reset(); }
            else if (nave05.Equals(sender))
            { nave005.Reset(); }
            else if (nave06.Equals(sender))
            { nave006.Reset(); }
            
        }

        void dt_Tick(object sender, EventArgs e)
        {
            nave001.Move();
            nave002.Move();
            nave003.Move();
            nave004.Move();
            nave005.Move();
            nave006.Move();           
 
        }

        /// <summary>
        /// MessageBox.Show returns once the box is dismissed, and ResetAll then starts a new round.
        /// </summary>
        void dtTempo_Tick(object sender, EventArgs e)
        {
            --time;
            txtTempo.Text = time.ToString();
            if (time <= 0)
            {
                MessageBox.Show("Congratulation. \r\nYour score is: " + txtPoint.Text);
                ResetAll();
            }
        }


    }

    public class Nave
    {
        Image imNave;

        public Image thisNave
        {
            set { imNave = value; }
            get { return imNave; }
        }

        /// <summary>
        /// Step in pixels per tick; Move flips the sign when the image reaches a bound.
        /// </summary>
        double Horizontal = 10;
        double Vertical = 10;
        /// <summary>
        /// Start margins saved by Initialize and restored by Reset.
        /// </summary>
        double idL = 10;
        double idR = 10;
        double idT = 10;
        double idB = 10;

        public void Initialize(double dH, double dV)
        {
            // Right and Bottom take the opposite offset so the image keeps its size; with
            // Margin.Left 0 and dH -190, idL becomes -190 and idR becomes Margin.Right + 190.
            idL = thisNave.Margin.Left + dH;
            idR = thisNave.Margin.Right - dH;
            idT = thisNave.Margin.Top + dV;
            idB = thisNave.Margin.Bottom - dV;
            Reset();
        }
        
        public void Reset()
        {
            thisNave.Margin = new Thickness(idL, idT, idR, idB);
        }

        public void Move()
        {
            // Bounce box: Left runs from -190 until Left + Width reaches 290, and Top from 0 until
            // Top + Height reaches 800; with Width 100, Left 190 gives 290, so the step becomes
            // -10.
            if ((imNave.Margin.Left + imNave.Width) >= 290)
            {
                Horizontal = -10;
            }
            if ((imNave.Margin.Left) <= -190)
            {
                Horizontal = 10;
            }
            if ((imNave.Margin.Top + imNave.Height) >= 800)
            {
                Vertical = -10;
            }
            if ((imNave.Margin.Top) <= 0)
            {
                Vertical = 10;
            }

            // Left/Top and Right/Bottom change by opposite amounts, which moves the image without
            // stretching it.
            imNave.Margin = new Thickness(imNave.Margin.Left + Horizontal, imNave.Margin.Top + Vertical, imNave.Margin.Right - Horizontal, imNave.Margin.Bottom - Vertical);
           
        }

        
    }
    
}
