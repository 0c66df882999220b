namespace VelbeTo
{
    partial class FormConfig2
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelBoatId = new System.Windows.Forms.Label();
            this.textBoxBoatId = new System.Windows.Forms.TextBox();
            this.labelUser = new System.Windows.Forms.Label();
            this.textBoxUser = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelPeriode = new System.Windows.Forms.Label();
            this.textBoxPeriode = new System.Windows.Forms.TextBox();
            this.labelSources = new System.Windows.Forms.Label();
            this.checkedListBoxSources = new System.Windows.Forms.CheckedListBox();
            this.labelAdrena = new System.Windows.Forms.Label();
            this.checkBoxAdrena = new System.Windows.Forms.CheckBox();
            this.labelAdrenaDir = new System.Windows.Forms.Label();
            this.textBoxAdrenaDir = new System.Windows.Forms.TextBox();
            this.labelParameters = new System.Windows.Forms.Label();
            this.textBoxParameters = new System.Windows.Forms.TextBox();
            this.buttonAdrenaDir = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.labelBoatId, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxBoatId, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelUser, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxUser, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelPassword, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBoxPassword, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelPeriode, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxPeriode, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelSources, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.checkedListBoxSources, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelAdrena, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxAdrena, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.labelAdrenaDir, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.textBoxAdrenaDir, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.labelParameters, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.textBoxParameters, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.buttonAdrenaDir, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 8);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 9;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(480, 520);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // labelBoatId
            // 
            this.labelBoatId.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelBoatId.AutoSize = true;
            this.labelBoatId.Name = "labelBoatId";
            this.labelBoatId.TabIndex = 0;
            this.labelBoatId.Text = "Bateau";
            // 
            // textBoxBoatId
            // 
            this.textBoxBoatId.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxBoatId.Name = "textBoxBoatId";
            this.textBoxBoatId.TabIndex = 1;
            // 
            // labelUser
            // 
            this.labelUser.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelUser.AutoSize = true;
            this.labelUser.Name = "labelUser";
            this.labelUser.TabIndex = 2;
            this.labelUser.Text = "Utilisateur";
            // 
            // textBoxUser
            // 
            this.textBoxUser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxUser.Name = "textBoxUser";
            this.textBoxUser.TabIndex = 3;
            // 
            // labelPassword
            // 
            this.labelPassword.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelPassword.AutoSize = true;
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.TabIndex = 4;
            this.labelPassword.Text = "Mot de passe";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.TabIndex = 5;
            // 
            // labelPeriode
            // 
            this.labelPeriode.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelPeriode.AutoSize = true;
            this.labelPeriode.Name = "labelPeriode";
            this.labelPeriode.TabIndex = 6;
            this.labelPeriode.Text = "Période (jours)";
            // 
            // textBoxPeriode
            // 
            this.textBoxPeriode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxPeriode.Name = "textBoxPeriode";
            this.textBoxPeriode.TabIndex = 7;
            // 
            // labelSources
            // 
            this.labelSources.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelSources.AutoSize = true;
            this.labelSources.Name = "labelSources";
            this.labelSources.TabIndex = 8;
            this.labelSources.Text = "Sources";
            // 
            // checkedListBoxSources
            // 
            this.checkedListBoxSources.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkedListBoxSources.CheckOnClick = true;
            this.checkedListBoxSources.Size = new System.Drawing.Size(300, 76);
            this.checkedListBoxSources.Name = "checkedListBoxSources";
            this.checkedListBoxSources.TabIndex = 9;
            // 
            // labelAdrena
            // 
            this.labelAdrena.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelAdrena.AutoSize = true;
            this.labelAdrena.Name = "labelAdrena";
            this.labelAdrena.TabIndex = 10;
            this.labelAdrena.Text = "Export Adrena";
            // 
            // checkBoxAdrena
            // 
            this.checkBoxAdrena.AutoSize = true;
            this.checkBoxAdrena.Name = "checkBoxAdrena";
            this.checkBoxAdrena.TabIndex = 11;
            // 
            // labelAdrenaDir
            // 
            this.labelAdrenaDir.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelAdrenaDir.AutoSize = true;
            this.labelAdrenaDir.Name = "labelAdrenaDir";
            this.labelAdrenaDir.TabIndex = 12;
            this.labelAdrenaDir.Text = "Dossier Adrena";
            // 
            // textBoxAdrenaDir
            // 
            this.textBoxAdrenaDir.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxAdrenaDir.Name = "textBoxAdrenaDir";
            this.textBoxAdrenaDir.TabIndex = 13;
            // 
            // labelParameters
            // 
            this.labelParameters.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelParameters.AutoSize = true;
            this.labelParameters.Name = "labelParameters";
            this.labelParameters.TabIndex = 14;
            this.labelParameters.Text = "Paramètres";
            // 
            // textBoxParameters
            // 
            this.textBoxParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxParameters.AcceptsReturn = true;
            this.textBoxParameters.Multiline = true;
            this.textBoxParameters.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxParameters.WordWrap = false;
            this.textBoxParameters.Name = "textBoxParameters";
            this.textBoxParameters.TabIndex = 15;
            // 
            // buttonAdrenaDir
            // 
            this.buttonAdrenaDir.AutoSize = true;
            this.buttonAdrenaDir.Name = "buttonAdrenaDir";
            this.buttonAdrenaDir.TabIndex = 16;
            this.buttonAdrenaDir.Text = "...";
            this.buttonAdrenaDir.UseVisualStyleBackColor = true;
            this.buttonAdrenaDir.Click += new System.EventHandler(this.buttonAdrenaDir_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel1, 3);
            this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel1.Controls.Add(this.buttonOk);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.TabIndex = 17;
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Annuler";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.AutoSize = true;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // FormConfig2
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(480, 520);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MinimizeBox = false;
            this.Name = "FormConfig2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configuration";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label labelBoatId;
        private System.Windows.Forms.TextBox textBoxBoatId;
        private System.Windows.Forms.Label labelUser;
        private System.Windows.Forms.TextBox textBoxUser;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label labelPeriode;
        private System.Windows.Forms.TextBox textBoxPeriode;
        private System.Windows.Forms.Label labelSources;
        private System.Windows.Forms.CheckedListBox checkedListBoxSources;
        private System.Windows.Forms.Label labelAdrena;
        private System.Windows.Forms.CheckBox checkBoxAdrena;
        private System.Windows.Forms.Label labelAdrenaDir;
        private System.Windows.Forms.TextBox textBoxAdrenaDir;
        private System.Windows.Forms.Label labelParameters;
        private System.Windows.Forms.TextBox textBoxParameters;
        private System.Windows.Forms.Button buttonAdrenaDir;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
    }
}
