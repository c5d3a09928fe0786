/*
 * Form that lets the user manage a list of source folders and start a manual sync for a chosen
 * date range. A single instance of the sync object, held in the field below, carries the folder
 * list, its saved configuration and the running statistics. Every handler that edits the folders
 * saves the configuration and then calls AtualizarTela to rebind the grid. The manual sync runs
 * the SQL step only when SQL Server is active, then always runs the file step, and reports
 * progress through the sync object's PropertyChanged event.
 */
using NtClass.Controls;
using NtClass.Extensions;
using NtClass.Forms;
using PlataformaDoContador;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using static JalbeRix.ParametrosSQL;

namespace CentralDoContador
{
    public partial class tela_CDC : ntFormBase
    {
        private ntTextDate txtDataFinal;
        private ntLabel ntLabel6;
        private ntTextDate txtDataInicio;
        private ntLabel ntLabel5;
        private ntGrid grdOrigem;
        private ntButton btnAddFolder;
        private ntButton btnAddFolderDigitado;
        private ntLabel txtUltimaSincronizacao;
        private ntTextDateTime txtPdcUltimaSincronizacao;
        private ntCheckBox chkReenviar;
        private ntText txtPDC_Status;
        private ntLabel lblURL;
        private ntText txtPdcEndpointURL;
        private ntButton cmdPlataformaDC;
        private DataGridViewTextBoxColumn Column1;
        /// <summary>
        /// Shared by every handler; the folder grid and the status box both read from this
        /// instance.
        /// </summary>
        private JalbeRix.PlataformaDoContador.PDC pdc = new JalbeRix.PlataformaDoContador.PDC();

        public tela_CDC()
        {
            InitializeComponent();
        }

        private void tela_CDC_Load(object sender, EventArgs e)
        {
            // Configuration must be read before AtualizarTela so the grid shows the saved folders.
            pdc.LerArquivoCfg();
            // Turning off auto-generation keeps the designer's single column as the only one
            // shown; that column is bound to a member named Value.
            this.grdOrigem.AutoGenerateColumns = false;
            this.grdOrigem.ReadOnly = false;
            this.grdOrigem.Columns["Column1"].DataPropertyName = "Value";
            pdc.PropertyChanged += Pdc_PropertyChanged;
            // Default range is the whole previous month: if today is the 15th of month 3, dtAux is
            // the 1st of month 3, so the start is the 1st of month 2 and the end is the last day
            // of month 2.
            var dtAux = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            txtDataInicio.Value = dtAux.AddMonths(-1);
            txtDataFinal.Value = dtAux.AddDays(-1);
            AtualizarTela();
        }
        public void AtualizarTela()
        {

            // Each folder string is wrapped so the column bound to Value has a property to read; a
            // new list is built on every call, so changes to pastasOrigem appear only after this
            // method runs.
            grdOrigem.DataSource = pdc.pastasOrigem.Select(x => new ClassWrapper<string>(x)).ToList();


            // SQL-related controls are shown only while SQL Server is active, and their values are
            // filled only in that case.
            txtUltimaSincronizacao.Visible = PlataformaDoContador.Program.SQL_Server_Ativo;
            txtPdcUltimaSincronizacao.Visible = PlataformaDoContador.Program.SQL_Server_Ativo;
            chkReenviar.Visible = PlataformaDoContador.Program.SQL_Server_Ativo;
            txtPdcEndpointURL.Visible = PlataformaDoContador.Program.SQL_Server_Ativo;
            lblURL.Visible = PlataformaDoContador.Program.SQL_Server_Ativo;

            if (PlataformaDoContador.Program.SQL_Server_Ativo)
            {
                txtPdcEndpointURL.Text = JalbeRix.ParametrosSQL.PlataformaDoContador.EndPointUrl.Valor;
                txtPdcUltimaSincronizacao.Value = JalbeRix.ParametrosSQL.PlataformaDoContador.UltimaSinc.Valor;
            }
        }
        /// <summary>
        /// Rebuilds the whole status text on each notification; once Sincronizando is false, a
        /// completion line and the error text are appended.
        /// </summary>
        private void Pdc_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            txtPDC_Status.Text = "Total Arquivo: " + pdc.estatistica.TotalArquivos.ToString() + "\r\n" +
                "Processados: " + pdc.estatistica.TotalProcessados.ToString() + "\r\n" +
                "Erros: " + pdc.estatistica.TotalErros.ToString();

            if (!pdc.estatistica.Sincronizando)
            {
                // Bare newlines become CRLF so the multiline text box breaks lines.
                txtPDC_Status.Text += "\r\nConcluído\r\n\r\n" + pdc.estatistica.Erros.Replace("\n", "\r\n");
            }
        }

        private void grdOrigem_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes the selected row's folder from the list, saves and rebinds; the grid
            // allows one selected row at a time.
            if (e.KeyCode == Keys.Delete)
            {
                foreach (DataGridViewRow l in grdOrigem.SelectedRows)
                {
                    pdc.pastasOrigem.Remove(l.Cells[0].Value.ToString());
                }
                pdc.SalvarArquivoCfg();
                AtualizarTela();
            }

            return;
        }

        private void btnAddFolder_Click(object sender, EventArgs e)
        {
            var dlg = new FolderBrowserDialog();
            dlg.SelectedPath = Application.StartupPath;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Only a non-blank selected path is added and saved.
                if (!string.IsNullOrWhiteSpace(dlg.SelectedPath))
                {
                    pdc.pastasOrigem.Add(dlg.SelectedPath);
                    pdc.SalvarArquivoCfg();
                    AtualizarTela();
                }
            }
        }

        private void btnAddFolderDigitado_Click(object sender, EventArgs e)
        {
            var pastaDigitada = Microsoft.VisualBasic.Interaction.InputBox("Pasta ou caminho da rede", "Digite a pasta", "");
            // Cancelling the input box yields an empty string, which fails this check and shows
            // the error message.
            if (!System.IO.Directory.Exists(pastaDigitada))
            {
                ntClass.Forms.Message_Box.Error("Pasta não encontrada \n" + pastaDigitada, "Erro", false);
                return;
            }
            pdc.pastasOrigem.Add(pastaDigitada);
            pdc.SalvarArquivoCfg();
            AtualizarTela();


        }

        private void cmdPlataformaDC_Click(object sender, EventArgs e)
        {
            // Disabled for the duration of the run so a second click cannot start another sync;
            // re-enabled at the end.
            cmdPlataformaDC.Enabled = false;
            txtPDC_Status.Text = "";
            if (PlataformaDoContador.Program.SQL_Server_Ativo)
            {

                try
                {
                    // When the stored endpoint holds this marker value, it is replaced with a
                    // fixed endpoint and the screen refreshed before syncing.
                    if (JalbeRix.ParametrosSQL.PlataformaDoContador.EndPointUrl.Valor == "Cliente Inativo")
                    {
                        JalbeRix.ParametrosSQL.PlataformaDoContador.EndPointUrl.Valor = "http://fiscal.example";
                        AtualizarTela();
                    }

                    pdc.Sincronizar_SQL(txtDataInicio.Value, txtDataFinal.Value, chkReenviar.Checked, true);
                    txtPdcUltimaSincronizacao.Value = JalbeRix.ParametrosSQL.PlataformaDoContador.UltimaSinc.Valor;
                }
                catch (Exception ex)
                {
                    // SQL sync errors are logged and swallowed, so the file sync below still runs.
                    NtClass.Login.Log(ex.ToString(), "tela_CDC.cmdPlataformaDC_Click");
                }

                AtualizarTela();
            }
            try
            {
                bool mesAtual = false;
                // mesAtual is true only when the end date falls in the current month of the
                // current year.
                if (txtDataFinal.Value.Month == DateTime.Now.Month)
                    if (txtDataFinal.Value.Year == DateTime.Now.Year)
                        mesAtual = true;
                pdc.Sincronizar_Arquivos(false, mesAtual);
            }
            catch (Exception ex)
            {
                NtClass.Login.Log(ex.ToString(), "tela_CDC.cmdPlataformaDC_Click");
            }
            // A summary is logged only when at least one file was counted.
            if (pdc.estatistica.TotalArquivos != 0)
            {
                NtClass.Login.Log("Movimentações Encontradas: "
                    + pdc.estatistica.TotalArquivos.ToString()
                    + "\nErros: "
                    + pdc.estatistica.TotalErros.ToString()
                    + "\n"
                    + pdc.estatistica.Erros,
                "tela_CDC.cmdPlataformaDC_Click");
            }
            cmdPlataformaDC.Enabled = true;
        }
    }
}
