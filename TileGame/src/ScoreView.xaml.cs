/*
 * Shows an end-of-level score breakdown and its sum. The sum is computed once in the constructor
 * from score, time and a level bonus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace TileGame
{
    public partial class ScoreView : UserControl
    {
        private int _total;
        public ScoreView(int score, int level, int time)
        {
            InitializeComponent();
            txtScoreSoFar.Text = score.ToString();

            txtTime.Text = time.ToString();
            // The bonus grows by 10 per level: score 500, level 3 and time 40 give bonus 130 and
            // total 670.
            int levelTotal = 100 + 10 * level;
            txtLevel.Text = levelTotal.ToString();
            _total = score + time + levelTotal;
            txtTotal.Text = _total.ToString();
            
        }
        public int Total
        {
            get { return _total; }
            set { _total = value; }
        }
    }
}
