/*
 * Shows an image centred in the control, scaled down with its aspect ratio kept and never
 * enlarged. Open decodes the stream into a standalone Bitmap, records its original size, assigns
 * it to the PictureBox and lays it out. SizeChanged repeats the layout so the picture follows the
 * control's size. The PictureBox stretches the bitmap to whatever size ResizeImage gives it.
 */
using System;


using System.ComponentModel;

using System.Windows.Forms;
using System.Drawing;

using System.Drawing.Drawing2D;

using System.IO;


namespace Dalbetec.Windows.Forms.Preview
{
    public class ImagePreview : UserControl, IPreview
    {
        #region メンバ変数

        /// <summary>
        /// Null until the first Open, which makes ResizeImage return early when it is called on
        /// resize before any image is loaded.
        /// </summary>
        private Image mImage;
        /// <summary>
        /// Kept separately because pbContent's size changes on every layout, and every ratio is
        /// computed from this unscaled size.
        /// </summary>
        private SizeF mOriginalImageSize;
        private System.ComponentModel.IContainer components = null;
        private PictureBox pbContent;
        #endregion

        #region コンストラクタ

        public ImagePreview()
        {
            InitializeComponent();
        }

        #endregion

        #region プロパティ

        public Control ThisControl
        {
            get
            {
                return this;
            }
        }

        #endregion

        #region 公開メソッド

        public void Open(Stream stream)
        {
            // The caller's stream is disposed here and cannot be reused after Open.
            using (stream){
                using (Image source = Image.FromStream(stream))
                {
                    // Copying into a new Bitmap lets the decoded source and the stream be
                    // disposed, since an image from Image.FromStream depends on its stream staying
                    // open.
                    this.mImage = new Bitmap(source);
                }
            }
            this.mOriginalImageSize = this.mImage.Size;
            this.pbContent.Image = this.mImage;
            this.ResizeImage();
        }

        #endregion

        #region プライベートメソッド

        /// <summary>幅でリサイズ</summary>
        private void ResizeByWidth()
        {
            // Keeps the aspect ratio at full control width. Example: 800×600 in a 400-wide control
            // gives 800/400 = 2, 600/2 = 300, so the picture is 400×300.
            this.pbContent.Size = new Size(this.Width, 
                Convert.ToInt32(this.mOriginalImageSize.Height / (this.mOriginalImageSize.Width / Convert.ToDouble(this.Width))));
        }

        /// <summary>高さでリサイズ</summary>
        private void ResizeByHeight()
        {
            // Keeps the aspect ratio at full control height. Example: 300×900 in a 300-high
            // control gives 900/300 = 3, 300/3 = 100, so the picture is 100×300.
            this.pbContent.Size = new Size(Convert.ToInt32(this.mOriginalImageSize.Width / (this.mOriginalImageSize.Height / Convert.ToDouble(this.Height))), this.Height);

        }

        /// <summary>イメージ表示領域のリサイズ</summary>
        private void ResizeImage()
        {
            if (mImage == null)
                return;

            // When both sides overflow, the larger overflow ratio picks the side. Example:
            // 1000×500 in 400×400 overflows by 2.5 and 1.25 times, so it fits by width to 400×200.
            if (mOriginalImageSize.Width > this.Width && mOriginalImageSize.Height > this.Height)
            {
                if (mOriginalImageSize.Width / this.Width > mOriginalImageSize.Height / this.Height)
                    this.ResizeByWidth();
                else
                    this.ResizeByHeight();
            }
            else if(this.mOriginalImageSize.Width > this.Width)
            {
                ResizeByWidth();
            }
            else if(this.mOriginalImageSize.Height>this.Height)
            {
                ResizeByHeight();
            }
            else
            {
                // The image fits both ways and is shown at its original size rather than enlarged.
                this.pbContent.Size = new Size(Convert.ToInt32(this.mOriginalImageSize.Width),
                    Convert.ToInt32(this.mOriginalImageSize.Height));
            }

            // Centres the picture. Example: 400×200 in 400×400 lands at (0, 100).
            this.pbContent.Location = new System.Drawing.Point((this.Width - this.pbContent.Width) / 2, 
                (this.Height - this.pbContent.Height) / 2);
        }

        #endregion

        #region イベント処理

        private void ImagePreView_SizeChanged(object sender, EventArgs e)
        {
            // Runs on every size change so scaling and centring track the control.
            this.ResizeImage();
        }

        #endregion

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.pbContent = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbContent)).BeginInit();
            this.SuspendLayout();
            // 
            // pbContent
            // 
            this.pbContent.Location = new System.Drawing.Point(35, 33);
            this.pbContent.Name = "pbContent";
            this.pbContent.Size = new System.Drawing.Size(104, 101);
            this.pbContent.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbContent.TabIndex = 0;
            this.pbContent.TabStop = false;
            // 
            // ImagePreView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pbContent);
            this.Name = "ImagePreView";
            this.Size = new System.Drawing.Size(181, 169);
            this.SizeChanged += new System.EventHandler(this.ImagePreView_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pbContent)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
