/*
 * Lets the user pick a JPEG, then on a background thread scans it pixel by pixel for small dark
 * dots and paints them over with colour taken from nearby bright pixels, saving the result beside
 * the original under a _fixed name at JPEG quality 100. The click handler stores the chosen path
 * and starts a worker thread. The worker copies that path, takes lockObject so runs happen one at
 * a time, and reports size, progress and the fix count through Invoke-based helpers that update
 * the log box and labels on the UI thread. Brightness everywhere is the sum R+G+B, from 0 to 765,
 * compared against the class's threshold constants. Exceptions in the click handler, the worker
 * and the pixel helpers are caught and written to log.txt through Log.write.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using BlackDotEraser.common;

namespace BlackDotEraser
{
    public partial class Form1 : Form
    {
        //2014.10.04 ver.0.02 形を判別して削除
        //2014.10.04 ver.0.01 作成開始

        public Form1()
        {
            // Builds the controls first, so a failure while setting up the encoder objects below
            // is only logged and the form still opens.
            this.InitializeComponent();
            
            try
            {
                // 標準で閉じたことにしておく
                this.flgWorking = false;

                // いったん初期化
                this.filePath = null;

                // JPEG エンコード用
                // Quality 100 is the highest JPEG setting, so re-encoding the corrected bitmap
                // loses as little as the codec allows.
                this.encParam = new EncoderParameter(Encoder.Quality, 100L);
                // One parameter slot, holding the quality setting; Save at the end of each run
                // passes this set together with imageCodecInfo.
                this.encParams = new EncoderParameters(1);
                this.encParams.Param[0] = this.encParam;
                // Looks up the installed JPEG encoder by MIME type; the value is null if no
                // encoder matches.
                this.imageCodecInfo = GetEncoderInfo("image/jpeg");
            }
            catch (Exception ex)
            {
                Log.write(ex.Message + " / " + ex.StackTrace);
            }
        }

        #region フィールド

        //閾値の設定-低輝度（これ以下の輝度を持つ場合は黒点候補として判定）
        private const int threshold_low = 96;
        //閾値の設定-塗り潰し対象（これ以上の輝度を持つ場合は塗らない）
        private const int threshold_low2 = 600;
        //閾値の設定-高輝度（これを超える輝度を持つ場合は高輝度ドット）
        private const int threshold_high = 720;
        //閾値の設定-中輝度
        private const int threshold_mid = 240;

        
        #endregion

        #region メソッド

        /// <summary>
        /// 「参照」ボタン押下時の処理です。
        /// ファイル選択ダイアログを表示し、ファイルを選択します。
        /// ファイルが選択されたら、テキストエリアに表示し黒点除去処理を開始します。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFileDialog_Click(object sender, EventArgs e)
        {
            try
            {
                // 選択ファイル選択ダイアログの表示
                if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // The path goes both to the label and to the worker, which reads this field
                    // when it starts.
                    this.filePath = this.openFileDialog1.FileName;

                    // ファイル名を表示
                    this.lbFileName.Text = this.filePath;

                    // テキストエリアに処理を書き込みます
                    this.tboxLog.AppendText("open : ");
                    this.tboxLog.AppendText(this.filePath);
                    this.tboxLog.AppendText("\n");
                    // The log shows the path and a start line before the worker begins; the worker
                    // then adds the size and the output name.
                    this.tboxLog.AppendText("処理開始... \n");

                    // UIを動かすためにスレッドを作ってやっています。
                    this.threadA = new Thread(EraseBlackDotProcess);
                    // The worker's log lines, progress and counts all go through Invoke; a second
                    // pick while one run is busy waits on lockObject rather than running in parallel.
                    this.threadA.Start();
                }
                else
                {
                    // Cancelling clears the path and the label, and no run is started.
                    this.filePath = "";
                    this.lbFileName.Text = this.filePath;
                }
            }
            catch (Exception ex)
            {
                Log.write(ex.Message + " / " + ex.StackTrace);
            }
        }


        #region DAO

        /// <summary>
        /// 「黒い丸」を消すための処理です
        /// </summary>
        public void EraseBlackDotProcess()
        {
            // ビット番号で管理したいけれど、とりあえずはバカ正直に配列を使います。
            bool[,] ArrHighLightDot;
            // One flag per pixel, indexed [x, y]: ArrHighLightDot marks pixels brighter than
            // threshold_high, ArrBlackDot marks pixels painted in this run so the left-side search
            // passes over them.
            bool[,] ArrBlackDot;
            Bitmap srcBmp = null;

            // Keeps this run's file even if the user picks another file or cancels the dialog
            // while it waits or works.
            string srcPath = this.filePath;

            // Holding the lock for the whole run keeps fixedDots and progress tied to a single
            // image.
            lock (this.lockObject)
            {
                try
                {
                    this.flgWorking = true;
                    // The count restarts for each image; countup and updateForm carry it to the
                    // label.
                    this.fixedDots = 0;

                    // FromStream with both flags false skips embedded colour management and full
                    // image-data validation; the stream has to stay open while the image is used,
                    // which the two nested using blocks ensure for the whole run.
                    using (FileStream fs = File.OpenRead(srcPath))
                    using (Image img = Image.FromStream(fs,false,false))
                    {
                        // 画像サイズを取得します
                        int width = img.Width;
                        int height = img.Height;

                        // サイズについて表示します
                        this.callAppendLog("size : ");
                        this.callAppendLog(width.ToString());
                        this.callAppendLog("x");
                        this.callAppendLog(height.ToString());
                        // The size is logged piece by piece, each piece a separate Invoke onto the
                        // UI thread.
                        this.callAppendLog("\n");

                        //配列を作成
                        ArrHighLightDot = new bool[width, height];
                        // Fresh arrays are all false, so column 0, which the scan never visits,
                        // never counts as a high-light pixel.
                        ArrBlackDot = new bool[width, height];

                        // 要注意！！ここから
                        // 開いた画像ファイルを書き換えることはできない！ので、一旦Bitmapにコピーしてそちらに書く
                        srcBmp = new Bitmap(img);

                        // GraphicsオブジェクトをImageオブジェクトから取得する
                        using (Graphics g = Graphics.FromImage(srcBmp))
                        {
                            // bitmapの高さ分
                            for (int src_y = 0; src_y < height; src_y++)
                            {
                                // Percentage of rows started, truncated: row 50 of 200 gives 25.
                                // Invoke waits for the UI thread, so the label is current when the
                                // row begins.
                                this.progress = (int)((float)src_y / height * 100);
                                this.callUpdateForm();

                                // ドットを一行ずつ走って行きます
                                for (int src_x = 1; src_x < width; src_x++)
                                {
                                    ArrBlackDot[src_x, src_y] = false;

                                    // 今見ているドットの色
                                    Color c = srcBmp.GetPixel(src_x, src_y);
                                    int src_r = c.R;
                                    int src_g = c.G;
                                    int src_b = c.B;
                                    // A pixel summing over 720, for example 250+240+240 = 730, is
                                    // a high-light pixel and needs no further checks.
                                    int src_lum = src_r + src_g + src_b;
                                    if (src_lum > threshold_high)
                                    {
                                        // The flag is set before moving on so that a dark pixel up
                                        // to three places to the right can find it as its colour
                                        // source.
                                        ArrHighLightDot[src_x, src_y] = true;
                                        continue;
                                    }
                                    else
                                    {
                                        ArrHighLightDot[src_x, src_y] = false;
                                    }

                                    // 今のドットが【黒】（閾値以下）の場合今見ているのが黒点かもしれないのでその周りの色を判別する
                                    if (src_lum <= threshold_low)
                                    {

                                        // 1.保存対象ドットから左方向3ドット分までのならきれいに迷光抜けしている可能性があるので、判定する
                                        if (src_x > 1)
                                        {
                                            // Step 1 looks back at most three pixels; a dark pixel
                                            // at x=10 with an unpainted high-light pixel at x=8
                                            // gets n=2.
                                            const int cntchkdots = 3;
                                            int n = existsHighLightDotOnLeft(ref ArrHighLightDot, ref ArrBlackDot, src_x, src_y, cntchkdots);
                                            if (n > 0)
                                            {
                                                // The paint colour is that high-light pixel's
                                                // current colour in the working copy, including any
                                                // blending an earlier brush left on it.
                                                Color c1 = srcBmp.GetPixel(src_x - n, src_y);
                                                // Walks from the dark pixel back toward the
                                                // high-light pixel without reaching it: with n=2 it
                                                // visits x=10 and x=9, and each gets its own
                                                // setBrush.
                                                for (int a = src_x; a > src_x - n; a--)
                                                {
                                                    Color checkColor = srcBmp.GetPixel(a, src_y);
                                                    // 判定しているドットの輝度が閾値以上の場合はスキップ
                                                    if ((checkColor.R + checkColor.G + checkColor.B) >= threshold_low2)
                                                    {
                                                        // Pixels already summing 600 or more are left as
                                                        // they are and stay unmarked.
                                                        continue;
                                                    }
                                                    this.setBrush(ref srcBmp, a, src_y, ref c1);
                                                    // Marked pixels are ignored by
                                                    // existsHighLightDotOnLeft for later dark pixels in
                                                    // this row.
                                                    ArrBlackDot[a, src_y] = true;
                                                }
                                                // One run of painted pixels counts as a single fix
                                                // whatever n was, and step 2 is skipped for this
                                                // pixel.
                                                this.countup();
                                                continue;
                                            }
                                        }

                                        // 前後ドットが保存対象かキードットかを判定します
                                        // 2.左右のドットが十分明るければ、この黒点は除去対象なので、左のドットの色で塗り潰します。
                                        if (src_x + 1 < width)
                                        {
                                            // Step 2: both neighbours must be brighter than 1.8
                                            // times this pixel, truncated; a pixel summing 50
                                            // needs neighbours over 90, and a pure black pixel
                                            // needs neighbours over 0.
                                            double n = 1.8;
                                            int chk_lum = (int)(src_lum * n);

                                            // The left neighbour exists because the scan starts at
                                            // x=1; if an earlier brush reached it, its blended
                                            // colour is what gets used.
                                            Color left_color = srcBmp.GetPixel(src_x - 1, src_y);
                                            if (left_color.R + left_color.G + left_color.B > chk_lum)
                                            {
                                                Color right_color = srcBmp.GetPixel(src_x + 1, src_y);
                                                if (right_color.R + right_color.G + right_color.B > chk_lum)
                                                {
                                                    // The dot takes the left neighbour's colour through
                                                    // setBrush, which also blends its eight neighbours,
                                                    // so pixels to the right and in the next row are
                                                    // changed before the scan reaches them.
                                                    this.setBrush(ref srcBmp, src_x, src_y, ref left_color);
                                                    ArrBlackDot[src_x, src_y] = true;
                                                    this.countup();
                                                }
                                                // A bright enough left neighbour ends this pixel's
                                                // checks whether or not the right one also passes.
                                                continue;
                                            }
                                        }
                                    }
                                }
                            }

                            // 修正結果を保存ファイルを作成します。
                            string newFileName = this.createSaveName(srcPath);
                            this.callAppendLog("\n");
                            this.callAppendLog("Save as ");
                            // The name comes from createSaveName, so an existing output file is
                            // not overwritten; this log line gets no trailing newline.
                            this.callAppendLog(newFileName);
                            // Written with the JPEG encoder and quality 100 prepared in the
                            // constructor.
                            srcBmp.Save(newFileName, imageCodecInfo, encParams);
                            
                            // Set only after saving, so 100% appears once the file has been
                            // written.
                            this.progress = 100;
                            this.callUpdateForm();

                            // 掃除
                            srcBmp.Dispose();
                        }

                        ArrHighLightDot = null;
                        ArrBlackDot = null;
                    }
                }
                catch (Exception ex)
                {
                    // A failure at any step, from opening to saving, is logged; nothing is saved
                    // and the labels keep the progress and count reached so far.
                    Log.write(ex.Message + " / " + ex.StackTrace);
                }
                finally
                {
                    // Cleared in every outcome while the lock is still held, before a waiting run
                    // can take it.
                    this.flgWorking = false;
                    // A failed scan or save never reaches 掃除, so the copy is released here too.
                    if (srcBmp != null) srcBmp.Dispose();
                }
            }
        }

        /// <summary>
        /// ドット置き換え処理 完成版
        /// </summary>
        /// <param name="destBmp"></param>
        /// <param name="src_x"></param>
        /// <param name="src_y"></param>
        /// <param name="width"></param>
        /// <param name="color_back"></param>
        /// <returns></returns>
        private int setDotFromRight(ref Bitmap destBmp, int src_x, int src_y, int width, Color color_back)
        {
            try
            {
                // Looks at most five pixels to the right of src_x for the first one summing over
                // threshold_mid (240).
                int maxrange = 5;
                for (int n = src_x + 1; n <= width && n <= src_x + maxrange; n++)
                {
                    // 発光部見つかるまで調べます
                    Color c = destBmp.GetPixel(n, src_y);
                    int n_r = c.R;
                    int n_g = c.G;
                    int n_b = c.B;
                    if (n_r + n_g + n_b <= threshold_mid) continue;

                    destBmp.GetPixel(src_x, src_y);
                    int red_p = c.R;
                    int grn_p = c.G;
                    int blu_p = c.B;

                    int red_b = color_back.R;
                    int grn_b = color_back.G;
                    int blu_b = color_back.B;

                    // range is the distance to that pixel, at least 1; each channel's step is
                    // (background − found) / range with integer division.
                    int range = (n - src_x);

                    int red_m = (red_b - red_p) / range;
                    int grn_m = (grn_b - grn_p) / range;
                    int blu_m = (blu_b - blu_p) / range;

                    for (int n_s = 0; n_s < range; n_s++)
                    {
                        // Pixel src_x + k, for k from 0 to range − 1, gets background + k × step,
                        // so src_x itself takes color_back exactly; the result is 0 whether or not
                        // a bright pixel was found.
                        destBmp.SetPixel(src_x + n_s, src_y, Color.FromArgb(red_b + red_m * n_s, grn_b + grn_m * n_s, blu_b + blu_m * n_s));
                    }

                    return 0;
                }
            }
            catch (Exception ex)
            {
                Log.write(ex.Message + " / " + ex.StackTrace);
            }
            return 0;
        }

        /// <summary>
        /// ドット置き換え処理（前方n文字の範囲、エリア内に高輝度ドットがあるか）
        /// </summary>
        /// <param name="ArrHighLightDot"></param>
        /// <param name="ArrBlackDot"></param>
        /// <param name="src_x"></param>
        /// <param name="src_y"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        private int existsHighLightDotOnLeft(ref bool[,] ArrHighLightDot, ref bool[,] ArrBlackDot, int src_x, int src_y, int n)
        {
            try
            {
                // Searches outward from the nearest left pixel, at most n pixels and not past
                // column 0, so the closest match wins; from x=10 with n=3 it checks 9, 8, 7.
                for (int i = src_x - 1; i >= 0 && i >= src_x - n; i--)
                {
                    // The distance returned is at least 1, so 0 means no match; pixels already
                    // painted in this run do not count.
                    if (ArrHighLightDot[i, src_y] && !ArrBlackDot[i, src_y]) return src_x - i;
                }
            }
            catch (Exception ex)
            {
                Log.write(ex.Message + " / " + ex.StackTrace);
            }
            return 0;
        }

        /// <summary>
        /// ドット置き換え処理（右方向n文字の範囲、エリア内に黒でないドットがあるか）
        /// </summary>
        /// <param name="destBmp"></param>
        /// <param name="src_x"></param>
        /// <param name="src_y"></param>
        /// <param name="src_w"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        private int existsNonBlackDotOnRight(ref Bitmap destBmp, int src_x, int src_y, int src_w, int n)
        {
            try
            {
                // Checks up to n pixels right of src_x, stopping before src_w, for the first pixel
                // summing at least threshold_low (96); returns its distance, or 0 if none is
                // found.
                for (int i = src_x + 1; i < src_w && i <= src_x + n; i++)
                {
                    Color c = destBmp.GetPixel(i, src_y);
                    int r = c.R;
                    int g = c.G;
                    int b = c.B;
                    if (r + g + b >= threshold_low)
                    {
                        return i - src_x;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.write(ex.Message + " / " + ex.StackTrace);
            }
            return 0;
        }

        /// <summary>
        /// ドット置き換え処理 完成版
        ///
        /// 矩形内の左端色から右端色まで繋ぎつつ中間色でそめていきます。
        /// </summary>
        /// <param name="destBmp"></param>
        /// <param name="start_x"></param>
        /// <param name="end_x"></param>
        /// <param name="y"></param>
        private int setDotFromRightToLeft(ref Bitmap destBmp, int start_x, int end_x, int y)
        {
            try
            {
                Color cs = destBmp.GetPixel(start_x, y);
                int red_s = cs.R;
                int grn_s = cs.G;
                int blu_s = cs.B;

                Color cf = destBmp.GetPixel(end_x, y);
                int red_f = cf.R;
                int grn_f = cf.G;
                int blu_f = cf.B;

                // Each channel's step is (start − end) / range, truncated; start R 100, end R 40
                // and range 3 give a step of 20.
                int range = (end_x - start_x);
                int red_m = (red_s - red_f) / range;
                int grn_m = (grn_s - grn_f) / range;
                int blu_m = (blu_s - blu_f) / range;
                int m = 1;
                // Only pixels strictly between the two ends change: with the numbers above,
                // start+1 and start+2 get 80 and 60, and both end pixels keep their colour.
                for (int x = start_x + 1; x < end_x; x++)
                {
                    int cr = red_s - red_m * m;
                    int cg = grn_s - grn_m * m;
                    int cb = blu_s - blu_m * m;
                    destBmp.SetPixel(x, y, Color.FromArgb(cr, cg, cb));
                    m++;
                }

                return 0;
            }
            catch (Exception ex)
            {
                Log.write(ex.Message + " / " + ex.StackTrace);
            }
            return 0;
        }

        /// <summary>
        /// ブラシで格子で塗る
        ///
        /// 自機と上下左右斜め方向の8方向のドットをブラシ色とブレンドします
        /// R = (P * (100-A) + brush_R * A) / 100
        /// G = (P * (100-A) + brush_G * A) / 100 
        /// B = (P * (100-A) + brush_B * A) / 100
        /// P：塗潰し前の対象カラー
        /// A：比率
        /// </summary>
        /// <param name="destBmp"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="BrushColor"></param>
        private void setBrush(ref Bitmap destBmp, int x, int y, ref Color BrushColor)
        {
            try
            {
                int w = destBmp.Width;
                int h = destBmp.Height;

                // 今見ている場所
                this.setBrush_sub(ref destBmp, x, y, ref BrushColor, 70);

                // 上下左右の4ドット
                if (x > 0) this.setBrush_sub(ref destBmp, x - 1, y, ref BrushColor, 40);
                // Each neighbour is blended only if it lies inside the bitmap, so dots on an edge
                // or corner touch fewer pixels.
                if (y > 0) this.setBrush_sub(ref destBmp, x, y - 1, ref BrushColor, 40);
                // The right neighbour and the right diagonals get lighter weights (30 and 15) than
                // the left ones (40 and 20); each call reads the pixel's current colour, so blends
                // from nearby dots compound where they overlap.
                if (w > x + 1) this.setBrush_sub(ref destBmp, x + 1, y, ref BrushColor, 30);
                if (h > y + 1) this.setBrush_sub(ref destBmp, x, y + 1, ref BrushColor, 40);

                // 斜めの4ドット
                if (x > 0 && y > 0) this.setBrush_sub(ref destBmp, x - 1, y - 1, ref BrushColor, 20);
                if (w > x + 1 && y > 0) this.setBrush_sub(ref destBmp, x + 1, y - 1, ref BrushColor, 15);
                if (x > 0 && h > y + 1) this.setBrush_sub(ref destBmp, x - 1, y + 1, ref BrushColor, 20);
                if (w > x + 1 && h > y + 1) this.setBrush_sub(ref destBmp, x + 1, y + 1, ref BrushColor, 15);
            }
            catch (Exception ex)
            {
                Log.write(ex.Message + " / " + ex.StackTrace);
            }
        }



        /// <summary>
        /// 「setBrush」の下請け処理
        /// </summary>
        /// <param name="destBmp"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="BrushColor"></param>
        /// <param name="Alpha"></param>
        private void setBrush_sub(ref Bitmap destBmp, int x, int y, ref Color BrushColor, int Alpha)
        {
            try
            {
                Color P = destBmp.GetPixel(x, y);
                
                // Weighted mix in percent, truncated: current R 200, brush R 100 and Alpha 70 give
                // 200×30/100 + 100×70/100 = 60 + 70 = 130.
                int red_after = (int)(P.R * (100 - Alpha) / 100f + BrushColor.R * Alpha / 100f);
                int grn_after = (int)(P.G * (100 - Alpha) / 100f + BrushColor.G * Alpha / 100f);
                int blu_after = (int)(P.B * (100 - Alpha) / 100f + BrushColor.B * Alpha / 100f);
                // FromArgb with three values gives an opaque colour, so the pixel's alpha becomes
                // 255.
                destBmp.SetPixel(x, y, Color.FromArgb(red_after, grn_after, blu_after));
            }
            catch (Exception ex)
            {
                Log.write(ex.Message + " / " + ex.StackTrace);
            }
        }



        /// <summary>
        /// 保存ファイル名を作ります
        /// 元画像のに_fixedとつけて名前を保存します。
        /// 同名ファイルが既に存在した場合は（１）とか（４）とかいう
        /// </summary>
        /// <param name="src_fname"></param>
        public string createSaveName(string src_fname)
        {
            string directoryName = Path.GetDirectoryName( src_fname ); 
            string fileName = Path.GetFileNameWithoutExtension(src_fname); 
            string extensionName = Path.GetExtension(src_fname); 

            // photo.jpg in the same folder becomes photo_fixed.jpg.
            string saveFileName = Path.Combine(directoryName, fileName + "_fixed" + extensionName);

            int i = 1;
            // 同名ファイルが存在している場合に (1) とか (234) とかつける。
            while (File.Exists(saveFileName))
            {
                // Numbering starts at 1 and rises until a free name turns up: photo_fixed(1).jpg,
                // then photo_fixed(2).jpg.
                saveFileName = Path.Combine(directoryName, fileName + "_fixed(" + i + ")" + extensionName);
                i++;
            }
            return saveFileName;
        }

        /// <summary>
        /// 指定した MIME タイプのエンコーダ情報を取得します。
        /// </summary>
        /// <param name="mimeType"></param>
        /// <returns></returns>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            ImageCodecInfo[] arrEncoder = ImageCodecInfo.GetImageEncoders();
            // Linear search over the installed encoders with an exact, case-sensitive MIME
            // comparison; null if none matches.
            foreach (ImageCodecInfo info in arrEncoder)
            {
                if (info.MimeType == mimeType)
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// 修正件数を加算して表示を更新します
        /// </summary>
        /// <returns></returns>
        private int countup()
        {
            // Called once per fixed dot or painted run; each call waits on the UI thread through
            // callUpdateForm.
            this.fixedDots++;
            this.callUpdateForm();
            return this.fixedDots;
        }

        /// <summary>
        /// デリゲートでフォームを更新する。→ スレッドから直接画面いじらない対応
        /// </summary>
        private void callUpdateForm()
        {
            // 違うスレッドから代理を使って、元のスレッドを操作
            if (this.InvokeRequired)
            {
                // Invoke is synchronous: the worker blocks until updateForm has run on the UI
                // thread.
                this.Invoke(new updateFormDelegate(this.updateForm));
                return;
            }
            this.updateForm();
        }

        /// <summary>
        /// デリゲートでログを書き込む。→ スレッドから直接画面いじらない対応
        /// </summary>
        /// <param name="text"></param>
        private void callAppendLog(string text)
        {
            if (this.InvokeRequired)
            {
                // The delegate wraps tboxLog.AppendText directly, with the text passed as its
                // single argument.
                this.Invoke(new appendLogDelegate(this.tboxLog.AppendText), text);
                return;
            }
            this.tboxLog.AppendText(text);
        }

        /// <summary>
        /// 処理マターな表示を更新
        /// </summary>
        private void updateForm()
        {
            // Shows progress and fixedDots as last written by the worker; it runs only on the UI
            // thread.
            this.lblProgress.Text = this.progress + "%";
            this.lbFixedNum.Text = this.fixedDots.ToString();
        }
        #endregion

        #region デリゲート
        private delegate void updateFormDelegate();
        /// <summary>
        /// Signatures used with Invoke; appendLogDelegate matches TextBox.AppendText(string).
        /// </summary>
        private delegate void appendLogDelegate(string text);
        #endregion 

        #endregion

        #region フィールド

        /// <summary>
        /// Written by the click handler and read once at the start of each worker run.
        /// </summary>
        private string filePath;
        private System.Drawing.Imaging.EncoderParameter encParam;
        private int fixedDots;
        /// <summary>
        /// Row percentage, 0 to 100, for the current run.
        /// </summary>
        private int progress;
        /// <summary>
        /// Replaced on every file pick; a thread started earlier keeps running on its own.
        /// </summary>
        private System.Threading.Thread threadA;
        /// <summary>
        /// True while a run holds the lock.
        /// </summary>
        private bool flgWorking;

        #endregion

        private System.Drawing.Imaging.EncoderParameters encParams = new System.Drawing.Imaging.EncoderParameters(1);
        private System.Drawing.Imaging.ImageCodecInfo imageCodecInfo = GetEncoderInfo("image/jpeg");
        private object lockObject = new object();
        
    }
}
