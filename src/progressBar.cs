/*
 * Advances a WinForms progress bar by 25 on each call and writes one of two status texts to a
 * label.
 */
using System.Windows.Forms;

namespace Mitavel.Zenderel.PMR
{
    public class progressBar
    {
        public delegate void ValueChanged(ProgressBar bar, Label progressValue);

        public static int step = 0;

        public static void progress(ProgressBar bar, Label progressValue)
        {
            step = 25;
            bar.Value += step;//bar.Value自动加
            // Starting from 0, the values 25 and 50 set the text, while 75 and 100 leave it
            // unchanged. Going past Maximum makes the Value setter throw.
            if (bar.Value < 30)
                progressValue.Text = bar.Value + "%...文件压缩已完成";
            else if (bar.Value < 60)
                progressValue.Text = bar.Value + "%...文件上传已完成";
        }

    }
}
