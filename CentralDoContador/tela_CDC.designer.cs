using NtClass.Controls;
namespace CentralDoContador
{
    partial class tela_CDC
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
            this.txtDataFinal = new ntTextDate();
            this.ntLabel6 = new ntLabel();
            this.txtDataInicio = new ntTextDate();
            this.ntLabel5 = new ntLabel();
            this.grdOrigem = new ntGrid();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnAddFolder = new ntButton();
            this.btnAddFolderDigitado = new ntButton();
            this.txtUltimaSincronizacao = new ntLabel();
            this.txtPdcUltimaSincronizacao = new ntTextDateTime();
            this.chkReenviar = new NtClass.Controls.ntCheckBox();
            this.txtPDC_Status = new ntText();
            this.lblURL = new ntLabel();
            this.txtPdcEndpointURL = new ntText();
            this.cmdPlataformaDC = new ntButton();
            ((System.ComponentModel.ISupportInitialize)(this.grdOrigem)).BeginInit();
            this.SuspendLayout();
            // 
            // txtDataFinal
            // 
            this.txtDataFinal.CustomFormat = "dd-MM-yyyy";
            this.txtDataFinal.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.txtDataFinal.Location = new System.Drawing.Point(235, 12);
            this.txtDataFinal.Name = "txtDataFinal";
            this.txtDataFinal.Size = new System.Drawing.Size(116, 22);
            this.txtDataFinal.TabIndex = 20;
            this.txtDataFinal.TextAnterior = null;
            // 
            // ntLabel6
            // 
            this.ntLabel6.AutoSize = true;
            this.ntLabel6.BackColor = System.Drawing.Color.Transparent;
            this.ntLabel6.Location = new System.Drawing.Point(202, 16);
            this.ntLabel6.Name = "ntLabel6";
            this.ntLabel6.Size = new System.Drawing.Size(27, 14);
            this.ntLabel6.TabIndex = 19;
            this.ntLabel6.Text = "até";
            // 
            // txtDataInicio
            // 
            this.txtDataInicio.CustomFormat = "dd-MM-yyyy";
            this.txtDataInicio.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.txtDataInicio.Location = new System.Drawing.Point(80, 12);
            this.txtDataInicio.Name = "txtDataInicio";
            this.txtDataInicio.Size = new System.Drawing.Size(116, 22);
            this.txtDataInicio.TabIndex = 18;
            this.txtDataInicio.TextAnterior = null;
            // 
            // ntLabel5
            // 
            this.ntLabel5.AutoSize = true;
            this.ntLabel5.BackColor = System.Drawing.Color.Transparent;
            this.ntLabel5.Location = new System.Drawing.Point(19, 16);
            this.ntLabel5.Name = "ntLabel5";
            this.ntLabel5.Size = new System.Drawing.Size(58, 14);
            this.ntLabel5.TabIndex = 17;
            this.ntLabel5.Text = "Período:";
            // 
            // grdOrigem
            // 
            this.grdOrigem.AllowUserToAddRows = false;
            this.grdOrigem.AllowUserToDeleteRows = false;
            this.grdOrigem.AllowUserToOrderColumns = true;
            this.grdOrigem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdOrigem.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.grdOrigem.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.grdOrigem.BackgroundColor = System.Drawing.Color.White;
            this.grdOrigem.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdOrigem.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { Column1 });
            this.grdOrigem.Location = new System.Drawing.Point(19, 40);
            this.grdOrigem.MultiSelect = false;
            this.grdOrigem.Name = "grdOrigem";
            this.grdOrigem.ReadOnly = true;
            this.grdOrigem.RowHeadersWidth = 25;
            this.grdOrigem.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdOrigem.Size = new System.Drawing.Size(500, 114);
            this.grdOrigem.TabIndex = 23;
            this.grdOrigem.KeyDown += new System.Windows.Forms.KeyEventHandler(this.grdOrigem_KeyDown);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column1.HeaderText = "Pasta Origem";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Width = 500;
            // 
            // btnAddFolder
            // 
            this.btnAddFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddFolder.Location = new System.Drawing.Point(522, 40);
            this.btnAddFolder.Name = "btnAddFolder";
            this.btnAddFolder.Size = new System.Drawing.Size(25, 25);
            this.btnAddFolder.TabIndex = 22;
            this.btnAddFolder.Text = "+";
            this.btnAddFolder.UseVisualStyleBackColor = true;
            this.btnAddFolder.Click += new System.EventHandler(this.btnAddFolder_Click);
            // 
            // btnAddFolderDigitado
            // 
            this.btnAddFolderDigitado.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddFolderDigitado.Location = new System.Drawing.Point(522, 129);
            this.btnAddFolderDigitado.Name = "btnAddFolderDigitado";
            this.btnAddFolderDigitado.Size = new System.Drawing.Size(27, 25);
            this.btnAddFolderDigitado.TabIndex = 24;
            this.btnAddFolderDigitado.Text = "...";
            this.btnAddFolderDigitado.UseVisualStyleBackColor = true;
            this.btnAddFolderDigitado.Click += new System.EventHandler(this.btnAddFolderDigitado_Click);
            // 
            // txtUltimaSincronizacao
            // 
            this.txtUltimaSincronizacao.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtUltimaSincronizacao.AutoSize = true;
            this.txtUltimaSincronizacao.BackColor = System.Drawing.Color.Transparent;
            this.txtUltimaSincronizacao.Location = new System.Drawing.Point(19, 368);
            this.txtUltimaSincronizacao.Name = "txtUltimaSincronizacao";
            this.txtUltimaSincronizacao.Size = new System.Drawing.Size(134, 14);
            this.txtUltimaSincronizacao.TabIndex = 31;
            this.txtUltimaSincronizacao.Text = "Última sincronização:";
            // 
            // txtPdcUltimaSincronizacao
            // 
            this.txtPdcUltimaSincronizacao.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtPdcUltimaSincronizacao.CustomFormat = "dd-MM-yyyy HH:mm:ss";
            this.txtPdcUltimaSincronizacao.Enabled = false;
            this.txtPdcUltimaSincronizacao.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.txtPdcUltimaSincronizacao.Location = new System.Drawing.Point(159, 364);
            this.txtPdcUltimaSincronizacao.Name = "txtPdcUltimaSincronizacao";
            this.txtPdcUltimaSincronizacao.Size = new System.Drawing.Size(200, 22);
            this.txtPdcUltimaSincronizacao.TabIndex = 30;
            this.txtPdcUltimaSincronizacao.TextAnterior = null;
            // 
            // chkReenviar
            // 
            this.chkReenviar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.chkReenviar.AutoSize = true;
            this.chkReenviar.Location = new System.Drawing.Point(434, 297);
            this.chkReenviar.Name = "chkReenviar";
            this.chkReenviar.Size = new System.Drawing.Size(75, 18);
            this.chkReenviar.TabIndex = 29;
            this.chkReenviar.TabStop = false;
            this.chkReenviar.Text = "reenviar";
            this.chkReenviar.UseVisualStyleBackColor = true;
            // 
            // txtPDC_Status
            // 
            this.txtPDC_Status.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPDC_Status.Location = new System.Drawing.Point(19, 188);
            this.txtPDC_Status.Multiline = true;
            this.txtPDC_Status.Name = "txtPDC_Status";
            this.txtPDC_Status.ReadOnly = true;
            this.txtPDC_Status.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtPDC_Status.Size = new System.Drawing.Size(409, 170);
            this.txtPDC_Status.TabIndex = 28;
            this.txtPDC_Status.TextAnterior = null;
            this.txtPDC_Status.WordWrap = false;
            // 
            // lblURL
            // 
            this.lblURL.AutoSize = true;
            this.lblURL.BackColor = System.Drawing.Color.Transparent;
            this.lblURL.Location = new System.Drawing.Point(19, 163);
            this.lblURL.Name = "lblURL";
            this.lblURL.Size = new System.Drawing.Size(59, 14);
            this.lblURL.TabIndex = 27;
            this.lblURL.Text = "URL......:";
            // 
            // txtPdcEndpointURL
            // 
            this.txtPdcEndpointURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPdcEndpointURL.Location = new System.Drawing.Point(80, 160);
            this.txtPdcEndpointURL.Name = "txtPdcEndpointURL";
            this.txtPdcEndpointURL.ReadOnly = true;
            this.txtPdcEndpointURL.Size = new System.Drawing.Size(348, 22);
            this.txtPdcEndpointURL.TabIndex = 26;
            this.txtPdcEndpointURL.TabStop = false;
            this.txtPdcEndpointURL.TextAnterior = null;
            // 
            // cmdPlataformaDC
            // 
            this.cmdPlataformaDC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdPlataformaDC.Location = new System.Drawing.Point(434, 349);
            this.cmdPlataformaDC.Name = "cmdPlataformaDC";
            this.cmdPlataformaDC.Size = new System.Drawing.Size(115, 37);
            this.cmdPlataformaDC.TabIndex = 25;
            this.cmdPlataformaDC.Text = "Sincronização Manual";
            this.cmdPlataformaDC.UseVisualStyleBackColor = true;
            this.cmdPlataformaDC.Click += new System.EventHandler(this.cmdPlataformaDC_Click);

            // 
            // tela_CDC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(563, 402);
            this.Controls.Add(this.txtUltimaSincronizacao);
            this.Controls.Add(this.txtPdcUltimaSincronizacao);
            this.Controls.Add(this.chkReenviar);
            this.Controls.Add(this.txtPDC_Status);
            this.Controls.Add(this.lblURL);
            this.Controls.Add(this.txtPdcEndpointURL);
            this.Controls.Add(this.cmdPlataformaDC);
            this.Controls.Add(this.btnAddFolderDigitado);
            this.Controls.Add(this.grdOrigem);
            this.Controls.Add(this.btnAddFolder);
            this.Controls.Add(this.txtDataFinal);
            this.Controls.Add(this.ntLabel6);
            this.Controls.Add(this.txtDataInicio);
            this.Controls.Add(this.ntLabel5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "tela_CDC";
            this.SempreEditando = true;
            this.Text = "Central do Contador";
            this.Load += new System.EventHandler(this.tela_CDC_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdOrigem)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
