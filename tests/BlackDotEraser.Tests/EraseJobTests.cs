/*
 * Runs Form1's black-speck erasing job from start to end without the file dialog. Each test draws
 * a small JPEG in its own temp folder, sets the form's private fields by reflection, and runs
 * EraseBlackDotProcess on a worker thread while the test thread pumps Windows Forms events. It
 * then checks the saved pixels, the output file names, the label text or the log file. The
 * constructor creates the folder and Dispose removes it, so xUnit's new instance per test keeps
 * each test's files apart.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Mono's Windows Forms wants one UI thread, so the form tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BlackDotEraser.Tests
{
    public class EraseJobTests : IDisposable
    {
        /// <summary>
        /// A random name under the temp path, made once per test instance.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public EraseJobTests()
        {
            Directory.CreateDirectory(this.dir);
        }

        public void Dispose()
        {
            // Recursive, so the _fixed outputs written beside the input go too.
            Directory.Delete(this.dir, true);
        }

        /// <summary>
        /// GetField gives null for a name Form1 lacks, and the SetValue or GetValue call that
        /// follows then throws.
        /// </summary>
        private static FieldInfo Field(string name)
        {
            return typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        }

        /// <summary>
        /// Runs the job as btnFileDialog_Click does after the dialog: filePath set, the log
        /// lines written, then EraseBlackDotProcess on its own thread while this thread pumps
        /// the UI until it ends. whileRunning, if given, runs on the UI thread once the worker
        /// has opened the picture.
        /// </summary>
        private static void RunJob(Form1 form, string path, Action whileRunning = null)
        {
            Field("filePath").SetValue(form, path);
            TextBox log = (TextBox)Field("tboxLog").GetValue(form);
            log.AppendText("open : " + path + "\n処理開始... \n");
            // Marks where this run's log text begins, so the "size : " search below skips the
            // lines of earlier runs on the same form.
            int start = log.TextLength;
            Thread worker = new Thread(form.EraseBlackDotProcess);
            worker.Start();
            // Pumping without a pause, as a message loop does, takes each X event as it comes.
            while (!worker.Join(0))
            {
                Application.DoEvents();
                // The worker waits on the UI thread for each row, so it is still scanning here.
                if (whileRunning != null && log.Text.IndexOf("size : ", start) >= 0)
                {
                    whileRunning();
                    // Cleared so the callback runs at most once per job.
                    whileRunning = null;
                }
            }
            // One more pass handles events queued just before the worker ended, before the caller
            // reads the controls.
            Application.DoEvents();
        }

        private static string ControlText(Form1 form, string name)
        {
            return ((Control)Field(name).GetValue(form)).Text;
        }

        /// <summary>
        /// Draws a picture and saves it as a JPEG at quality 100.
        /// </summary>
        private string SaveJpeg(string name, Color background, Action<Graphics> draw)
        {
            string path = Path.Combine(this.dir, name);
            // All the coordinates the tests draw at or read lie inside this 60 by 40 picture.
            using (Bitmap bmp = new Bitmap(60, 40))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(background);
                draw(g);
                ImageCodecInfo jpeg = ImageCodecInfo.GetImageEncoders().First(c => c.MimeType == "image/jpeg");
                EncoderParameters quality = new EncoderParameters(1);
                // Quality 100 keeps JPEG smoothing low, so one-pixel specks stay dark. The first
                // test still checks that each speck reads as dark in the saved file.
                quality.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L);
                bmp.Save(path, jpeg, quality);
            }
            return path;
        }

        /// <summary>
        /// Sums the three channels, so the scale runs from 0 for black to 765 for white; the
        /// thresholds 96 and 250 use this scale.
        /// </summary>
        private static int Lum(Bitmap bmp, int x, int y)
        {
            Color c = bmp.GetPixel(x, y);
            return c.R + c.G + c.B;
        }

        [Fact]
        public void EraseJobPaintsSpecksAndSavesBesideTheOriginal()
        {
            string path = this.SaveJpeg("dots.jpg", Color.White, g =>
            {
                g.FillRectangle(Brushes.Black, 10, 10, 1, 1);
                // The right half, x 30 to 59, is gray at 128 per channel (sum 384), so the second
                // speck sits on a mid-tone, not on white.
                g.FillRectangle(Brushes.Gray, 30, 0, 30, 40);
                g.FillRectangle(Brushes.Black, 45, 20, 1, 1);
            });

            using (Form1 form = new Form1())
            {
                form.Show();
                RunJob(form, path);

                using (Bitmap before = new Bitmap(path))
                using (Bitmap after = new Bitmap(Path.Combine(this.dir, "dots_fixed.jpg")))
                {
                    foreach (Point speck in new[] { new Point(10, 10), new Point(45, 20) })
                    {
                        Assert.True(Lum(before, speck.X, speck.Y) <= 96);
                        Assert.True(Lum(after, speck.X, speck.Y) >= 250);
                    }
                    // These points are white and away from both specks; equal sums show the job
                    // leaves untouched pixels as they were.
                    foreach (Point background in new[] { new Point(3, 30), new Point(20, 5), new Point(25, 35) })
                    {
                        Assert.Equal(Lum(before, background.X, background.Y), Lum(after, background.X, background.Y));
                    }
                }
                Assert.Equal("100%", ControlText(form, "lblProgress"));
                // lbFixedNum holds a count, so its text must parse as an int.
                Assert.True(int.Parse(ControlText(form, "lbFixedNum")) > 0);
            }
        }

        [Fact]
        public void CancellingTheDialogDuringARunStillSavesThatRun()
        {
            string path = this.SaveJpeg("dots.jpg", Color.White, g => g.FillRectangle(Brushes.Black, 10, 10, 1, 1));

            using (Form1 form = new Form1())
            {
                form.Show();
                // A cancelled dialog clears filePath, as btnFileDialog_Click does.
                RunJob(form, path, () => Field("filePath").SetValue(form, ""));

                // The job still saves under the path it started with, though filePath was emptied
                // during the run.
                Assert.True(File.Exists(Path.Combine(this.dir, "dots_fixed.jpg")));
                Assert.Equal("100%", ControlText(form, "lblProgress"));
            }
        }

        [Fact]
        public void DarkPictureIsSavedUnchangedWithNoFixes()
        {
            // An all-black picture has no light surroundings for any speck.
            string path = this.SaveJpeg("dark.jpg", Color.Black, g => { });

            using (Form1 form = new Form1())
            {
                form.Show();
                RunJob(form, path);

                using (Bitmap before = new Bitmap(path))
                using (Bitmap after = new Bitmap(Path.Combine(this.dir, "dark_fixed.jpg")))
                {
                    for (int y = 0; y < before.Height; y++)
                    {
                        for (int x = 0; x < before.Width; x++)
                        {
                            // Compares whole ARGB values, so any change to any pixel fails the
                            // test.
                            Assert.Equal(before.GetPixel(x, y).ToArgb(), after.GetPixel(x, y).ToArgb());
                        }
                    }
                }
                Assert.Equal("100%", ControlText(form, "lblProgress"));
                Assert.Equal("0", ControlText(form, "lbFixedNum"));
            }
        }

        [Fact]
        public void RepeatedRunsOnOneFormAllEndAndAreNumberedInOrder()
        {
            string path = this.SaveJpeg("dots.jpg", Color.White, g => g.FillRectangle(Brushes.Black, 10, 10, 1, 1));

            using (Form1 form = new Form1())
            {
                form.Show();
                // Seven runs fill the log box until it has to scroll.
                for (int run = 0; run < 7; run++)
                {
                    RunJob(form, path);
                    // Earlier outputs stay in the folder, so run 0 writes dots_fixed.jpg and run
                    // 3, for example, must write dots_fixed(3).jpg.
                    string name = run == 0 ? "dots_fixed.jpg" : "dots_fixed(" + run + ").jpg";
                    Assert.True(File.Exists(Path.Combine(this.dir, name)), name);
                }
            }
        }

        [Fact]
        public void FileThatIsNoPictureIsLoggedAndNotSaved()
        {
            string path = Path.Combine(this.dir, "broken.jpg");
            // Text under a .jpg name, so only decoding can reject it.
            File.WriteAllText(path, "not a picture");
            string message;
            using (FileStream fs = File.OpenRead(path))
            {
                // Takes the message from the same decoding call, so the log check matches this
                // platform's wording.
                message = Record.Exception(() => Image.FromStream(fs, false, false)).Message;
            }
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log.txt");
            // Only lines added after this count are searched below, as log.txt may hold entries
            // from earlier tests.
            int linesBefore = File.Exists(log) ? File.ReadAllLines(log).Length : 0;

            using (Form1 form = new Form1())
            {
                form.Show();
                RunJob(form, path);

                Assert.False(File.Exists(Path.Combine(this.dir, "broken_fixed.jpg")));
                // The job stopped before finishing, so progress never reached 100%.
                Assert.NotEqual("100%", ControlText(form, "lblProgress"));
            }
            // Checked after the form is disposed.
            Assert.Contains(File.ReadAllLines(log).Skip(linesBefore), line => line.Contains(message));
        }
    }
}
