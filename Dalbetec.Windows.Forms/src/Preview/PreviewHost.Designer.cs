using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Dalbetec.Windows.Forms.Preview.Win32;

namespace Dalbetec.Windows.Forms.Preview
{
    public class PreviewHost : UserControl
    {
        #region メンバ変数

        private Dictionary<String, IPreview> mPreViewMap;
        private Label mMessageLabel;
        private List<Win32Preview> mPreviewControls;

        public bool needsDispose = false;

        private System.ComponentModel.IContainer components = null;
        
        #endregion
        #region コンストラクタ

        public PreviewHost()
        {
            InitializeComponent();
          
            this.mMessageLabel = new Label();
            this.mMessageLabel.AutoSize = false;
            this.mMessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mMessageLabel.Dock = DockStyle.Fill;
            this.mPreViewMap = new Dictionary<string, IPreview>();
            this.mPreviewControls = new List<Win32Preview>();
        }
        #endregion

        #region プロパティ

        public Dictionary<String, IPreview> PreViewMap
        {
            get
            {
                return this.mPreViewMap;
            }
        }

        #endregion

        #region 公開メソッド

        public void SetMessage(String message)
        {
            this.mMessageLabel.Text = message;
            if (this.Controls.Count <= 0 || this.Controls[0] != this.mMessageLabel)
            {
                this.Controls.Clear();
                this.Controls.Add(this.mMessageLabel);
            }
        }

        public void Open(System.IO.Stream stream, String extension)
        {
            String ext = extension.ToLower();            
            
            if (!this.mPreViewMap.ContainsKey(ext))
            {
                
                this.SetMessage("No preview available.");
                return;
            }

            // プレビュー用コントロールを破棄する。ただし、呼び出し元がコントロールの破棄を行う場合、
            // needsDisposeの値はfalseとすること。
            if (mPreviewControls.Count > 0)
            {
                if(needsDispose){                
                    mPreviewControls[0].needsDispose = needsDispose;
                    mPreviewControls[0].disposeControl();
                }
                mPreviewControls.Clear();
            }

            this.Controls.Clear();
            this.mPreViewMap[ext].ThisControl.Dock = DockStyle.Fill;
            this.Controls.Add(this.mPreViewMap[ext].ThisControl);

            // プレビュー用コントロールを取得する。
            if (mPreViewMap[ext].GetType() == typeof(Win32Preview)){
                mPreviewControls.Add(this.mPreViewMap[ext] as Win32Preview);
            }
            this.mPreViewMap[ext].Open(stream);
        }

        protected override void Dispose(bool disposing)
        {
            mPreViewMap.Clear();            
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #endregion


        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PreViewHost
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Name = "PreViewHost";
            this.Size = new System.Drawing.Size(281, 219);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
