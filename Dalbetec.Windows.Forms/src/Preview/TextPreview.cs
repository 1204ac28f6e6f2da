/*
 * Shows a stream's whole content as read-only, unwrapped text with both scroll bars in a
 * multi-line TextBox.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Dalbetec.Windows.Forms.Preview
{
    public class TextPreview : UserControl, IPreview
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox textContent;

        #region コンストラクタ

        public TextPreview()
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
            // Disposing the StreamReader also disposes the caller's stream, so the stream is
            // closed once Open returns.
            using (StreamReader sr = new StreamReader(stream))
            {
                // The whole stream is read into memory at once, and it replaces any text from an
                // earlier Open.
                this.textContent.Text = sr.ReadToEnd();
            }
        }


        #endregion

        #region Windows フォーム デザイナで生成されたコード

        /// <summary> 
        ///  使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.textContent = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textContent
            // 
            this.textContent.BackColor = System.Drawing.Color.White;
            this.textContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textContent.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.textContent.Location = new System.Drawing.Point(4, 4);
            this.textContent.Multiline = true;
            this.textContent.Name = "textContent";
            this.textContent.ReadOnly = true;
            this.textContent.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textContent.Size = new System.Drawing.Size(415, 281);
            this.textContent.TabIndex = 0;
            this.textContent.WordWrap = false;
            // 
            // TextPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.textContent);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "TextPreview";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.Size = new System.Drawing.Size(423, 289);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion

    }
}
