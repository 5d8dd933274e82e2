namespace NCS36510
{
    partial class autoUserTrimPrompt
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(autoUserTrimPrompt));
            this.textWait = new System.Windows.Forms.RichTextBox();
            this.textFlashing = new System.Windows.Forms.RichTextBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.mainTabPicture = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.mainTabPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // textWait
            // 
            this.textWait.BackColor = System.Drawing.SystemColors.Control;
            this.textWait.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.textWait.Location = new System.Drawing.Point(26, 36);
            this.textWait.Multiline = false;
            this.textWait.Name = "textWait";
            this.textWait.ReadOnly = true;
            this.textWait.Size = new System.Drawing.Size(355, 23);
            this.textWait.TabIndex = 0;
            this.textWait.Text = "Please wait while the User Trim is being set on your board.";
            // 
            // textFlashing
            // 
            this.textFlashing.BackColor = System.Drawing.SystemColors.Control;
            this.textFlashing.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textFlashing.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F);
            this.textFlashing.Location = new System.Drawing.Point(26, 65);
            this.textFlashing.Multiline = false;
            this.textFlashing.Name = "textFlashing";
            this.textFlashing.ReadOnly = true;
            this.textFlashing.Size = new System.Drawing.Size(132, 22);
            this.textFlashing.TabIndex = 1;
            this.textFlashing.Text = "Setting UserTrim...";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(27, 93);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(618, 22);
            this.progressBar.TabIndex = 2;
            // 
            // mainTabPicture
            // 
            this.mainTabPicture.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainTabPicture.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mainTabPicture.BackgroundImage")));
            this.mainTabPicture.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.mainTabPicture.Location = new System.Drawing.Point(114, 143);
            this.mainTabPicture.Name = "mainTabPicture";
            this.mainTabPicture.Size = new System.Drawing.Size(449, 354);
            this.mainTabPicture.TabIndex = 4;
            this.mainTabPicture.TabStop = false;
            // 
            // autoUserTrimPrompt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 538);
            this.Controls.Add(this.mainTabPicture);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.textFlashing);
            this.Controls.Add(this.textWait);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "autoUserTrimPrompt";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Please Wait ";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.mainTabPicture)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.RichTextBox textWait;
        private System.Windows.Forms.RichTextBox textFlashing;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.PictureBox mainTabPicture;
    }
}
