/*
 * Drives the accountant-sync window and the PDC class against a local HTTP receiver that stores
 * each document it accepts in a folder. The receiver and its folder are static, so they are
 * started once and shared by every test. The constructor empties that folder, clears the database,
 * points the endpoint setting at the receiver and marks the database as available; Dispose
 * restores that static flag. Window tests open the form, find controls by name and act on them.
 * The PDC tests call the sync methods directly and read the statistics each run leaves behind.
 */
using CentralDoContador;
using JalbeRix;
using JalbeRix.PlataformaDoContador;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Testes
{
    public class TestesCentralDoContador : IDisposable
    {
        /// <summary>
        /// The receiver listens on this address and the endpoint setting is set to it, so both
        /// always agree.
        /// </summary>
        private const string Url = "http://127.0.0.1:8097/";
        private static readonly string pastaRecebidos = Ambiente.NovaPasta();
        /// <summary>
        /// Started once, when the class is first used, and not stopped here; every test sends to
        /// this same listener.
        /// </summary>
        private static readonly HttpListener receptor = Receptor.Program.Iniciar(Url, pastaRecebidos);
        private readonly string pastaXml = Ambiente.NovaPasta();

        public TestesCentralDoContador()
        {
            Ambiente.LimparBanco();
            foreach (var f in Directory.GetFiles(pastaRecebidos)) File.Delete(f);
            ParametrosSQL.PlataformaDoContador.EndPointUrl.Valor = Url;
            // The flag is static and one test turns it off, so each test starts by turning it back
            // on.
            PlataformaDoContador.Program.SQL_Server_Ativo = true;
        }

        public void Dispose()
        {
            // Restores the static flag after each test, including a test that failed after
            // switching it off.
            PlataformaDoContador.Program.SQL_Server_Ativo = true;
        }

        private static tela_CDC AbrirTela()
        {
            var tela = new tela_CDC();
            tela.Show();
            // Processes pending window messages so the form's load work has filled its controls
            // before a test reads them.
            Application.DoEvents();
            return tela;
        }

        private static T Controle<T>(Form tela, string nome) where T : Control
        {
            // The name indexer searches only the form's direct children, so the controls looked up
            // must sit directly on the form; an unknown name gives null.
            return (T)tela.Controls[nome];
        }

        private static string[] PastasNaTela(Form tela)
        {
            // The first cell of each row holds one folder path.
            return Controle<DataGridView>(tela, "grdOrigem").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value.ToString()).ToArray();
        }

        private static string[] PastasSalvas()
        {
            var pdc = new PDC();
            // Reads the configuration through a new PDC, so the result shows what was written to
            // disk, not what the window holds.
            pdc.LerArquivoCfg();
            return pdc.pastasOrigem.ToArray();
        }

        private void SalvarPastas(params string[] pastas)
        {
            var pdc = new PDC();
            pdc.pastasOrigem.AddRange(pastas);
            // Writes the folders before the window opens, so the window starts from them.
            pdc.SalvarArquivoCfg();
        }

        [Fact]
        public void J1_JanelaMostraPastasSalvasMesAnteriorEUrl()
        {
            SalvarPastas(pastaXml);
            using (var tela = AbrirTela())
            {
                var inicioMes = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                Assert.Equal(new[] { pastaXml }, PastasNaTela(tela));
                // The default range is the whole previous month. For any day of month M, it starts
                // on day 1 of M − 1 and ends on the day before day 1 of M.
                Assert.Equal(inicioMes.AddMonths(-1), Controle<DateTimePicker>(tela, "txtDataInicio").Value.Date);
                Assert.Equal(inicioMes.AddDays(-1), Controle<DateTimePicker>(tela, "txtDataFinal").Value.Date);
                Assert.Equal(Url, Controle<TextBox>(tela, "txtPdcEndpointURL").Text);
                // With the database available the resend option is shown; the next test checks
                // that it is hidden without one.
                Assert.True(Controle<CheckBox>(tela, "chkReenviar").Visible);
            }
        }

        [Fact]
        public void J1_SemBancoEscondeUrlUltimaSincEReenviar()
        {
            PlataformaDoContador.Program.SQL_Server_Ativo = false;
            using (var tela = AbrirTela())
            {
                Assert.False(Controle<TextBox>(tela, "txtPdcEndpointURL").Visible);
                Assert.False(Controle<DateTimePicker>(tela, "txtPdcUltimaSincronizacao").Visible);
                Assert.False(Controle<CheckBox>(tela, "chkReenviar").Visible);
            }
        }

        [Fact]
        public void J2_MaisAdicionaPastaEscolhidaESalva()
        {
            // The callback accepts every dialog that opens, and the folder this yields is the
            // application's startup path.
            using (var tela = AbrirTela())
            using (var dialogos = new Dialogos(d => d.AcceptButton.PerformClick()))
            {
                Controle<Button>(tela, "btnAddFolder").PerformClick();
                // Exactly one dialog opened for the button.
                Assert.Single(dialogos.Titulos);
                Assert.Equal(new[] { Application.StartupPath }, PastasNaTela(tela));
                Assert.Equal(new[] { Application.StartupPath }, PastasSalvas());
            }
        }

        [Fact]
        public void J3_ReticenciasAdicionaPastaDigitadaERecusaInexistente()
        {
            using (var tela = AbrirTela())
            {
                var digitada = pastaXml;
                // The lambda reads digitada each time a dialog opens, so changing it between the
                // two clicks changes what gets typed.
                using (var dialogos = new Dialogos(d =>
                {
                    // A dialog with a text box is the path prompt and gets the typed path; any
                    // other dialog, such as the error message, is just closed.
                    if (d.Controls.OfType<TextBox>().Any())
                    {
                        d.Controls.OfType<TextBox>().First().Text = digitada;
                        d.AcceptButton.PerformClick();
                    }
                    else
                        d.Close();
                }))
                {
                    Controle<Button>(tela, "btnAddFolderDigitado").PerformClick();
                    digitada = Path.Combine(pastaXml, "nao_existe");
                    Controle<Button>(tela, "btnAddFolderDigitado").PerformClick();
                    // Three dialogs open: the first prompt, the second prompt, and the error for
                    // the folder that does not exist.
                    Assert.Equal(3, dialogos.Titulos.Count);
                    Assert.Equal("Erro", dialogos.Titulos[2]);
                }
                Assert.Equal(new[] { pastaXml }, PastasNaTela(tela));
                Assert.Equal(new[] { pastaXml }, PastasSalvas());
            }
        }

        [Fact]
        public void J4_DeleteRemovePastaSelecionadaESalva()
        {
            var outra = Ambiente.NovaPasta();
            SalvarPastas(pastaXml, outra);
            using (var tela = AbrirTela())
            {
                var grade = Controle<DataGridView>(tela, "grdOrigem");
                grade.ClearSelection();
                // Selects the second row, the folder named outra, so only pastaXml should remain.
                grade.Rows[1].Selected = true;
                // OnKeyDown is protected, so reflection raises the key as if it were pressed,
                // without focus or a real keyboard event.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grade, new object[] { new KeyEventArgs(Keys.Delete) });
                Assert.Equal(new[] { pastaXml }, PastasNaTela(tela));
                Assert.Equal(new[] { pastaXml }, PastasSalvas());
            }
        }

        [Fact]
        public void J5_SincronizacaoManualEnviaVendasEArquivosEMostraErros()
        {
            var antigo = DateTime.Now.AddMonths(-1);
            var recusada = new Venda { dt_nota = antigo, Serie = "1", Numero = 12, XmlNFe = "nao e xml" };
            // Sales 10 and 12 fall in the default previous-month range; sale 11, three months
            // back, stays outside it.
            Ambiente.Gravar(new Venda { dt_nota = antigo, Serie = "1", Numero = 10, XmlNFe = "<NFe>10</NFe>" },
                new Venda { dt_nota = DateTime.Now.AddMonths(-3), Serie = "1", Numero = 11, XmlNFe = "<NFe>11</NFe>" }, recusada);
            File.WriteAllText(Path.Combine(pastaXml, "nota.xml"), "<NFe>arquivo</NFe>");
            File.WriteAllText(Path.Combine(pastaXml, "ruim.xml"), "isto nao e xml");
            // Dating the files a month back puts them inside the same range as the sales.
            foreach (var f in Directory.GetFiles(pastaXml)) File.SetLastWriteTime(f, antigo);
            SalvarPastas(pastaXml);
            using (var tela = AbrirTela())
            {
                var status = Controle<TextBox>(tela, "txtPDC_Status");
                Controle<Button>(tela, "cmdPlataformaDC").PerformClick();
                // Four items are tried: sale 10, sale 12, nota.xml and ruim.xml. The two valid
                // documents reach the receiver and the two invalid ones count as errors.
                Assert.Contains("Total Arquivo: 4\r\nProcessados: 2\r\nErros: 2\r\nConcluído", status.Text);
                // The id of recusada is read after Gravar, so this relies on the saved object
                // receiving its generated key.
                Assert.Contains("\r\nVenda " + recusada.id_Venda + ": ", status.Text);
                Assert.Contains("ruim.xml: ", status.Text);
                Assert.Equal(DateTime.Now.Date, Controle<DateTimePicker>(tela, "txtPdcUltimaSincronizacao").Value.Date);
                // Each click counts from zero: only the refused sale and the bad file are tried again.
                Controle<Button>(tela, "cmdPlataformaDC").PerformClick();
                Assert.Contains("Total Arquivo: 2\r\nProcessados: 0\r\nErros: 2\r\n", status.Text);
                PlataformaDoContador.Program.SQL_Server_Ativo = false;
                // With the database off only files are tried, and only ruim.xml is left: one try,
                // one error.
                Controle<Button>(tela, "cmdPlataformaDC").PerformClick();
                Assert.Contains("Total Arquivo: 1\r\nProcessados: 0\r\nErros: 1\r\n", status.Text);
            }
            var recebidos = Directory.GetFiles(pastaRecebidos).Select(File.ReadAllText).OrderBy(x => x).ToArray();
            // Sale 11 and the refused documents never arrive, and nothing was received twice.
            Assert.Equal(new[] { "<NFe>10</NFe>", "<NFe>arquivo</NFe>" }, recebidos);
            Assert.Equal(DateTime.Now.Date, ParametrosSQL.PlataformaDoContador.UltimaSinc.Valor.Date);
        }

        [Fact]
        public void PDC_VendasDoInicioAoFimDoUltimoDiaUmaVezSemReenviar()
        {
            var inicio = new DateTime(2026, 3, 1);
            var fim = new DateTime(2026, 3, 31);
            // The range takes whole days. The start at midnight and the last day at 23:00 fall
            // inside; the minute before the start and the following day fall outside, so two sales
            // are sent.
            Ambiente.Gravar(new Venda { dt_nota = inicio, XmlNFe = "<NFe>1</NFe>" },
                new Venda { dt_nota = fim.AddHours(23), XmlNFe = "<NFe>2</NFe>" },
                new Venda { dt_nota = fim.AddDays(1), XmlNFe = "<NFe>3</NFe>" },
                new Venda { dt_nota = inicio.AddMinutes(-1), XmlNFe = "<NFe>4</NFe>" });
            var pdc = new PDC();
            pdc.Sincronizar_SQL(inicio, fim, false, false);
            Assert.Equal(2, pdc.estatistica.TotalProcessados);
            // With the last argument false, the run leaves the last-sync setting at its default.
            Assert.Equal(new DateTime(1900, 1, 1), ParametrosSQL.PlataformaDoContador.UltimaSinc.Valor);

            pdc.Sincronizar_SQL(inicio, fim, false, false);
            // Sales already sent are not offered again, so a second run finds nothing.
            Assert.Equal(0, pdc.estatistica.TotalArquivos);
            // With the third argument set both sales are sent again, bringing the receiver's count
            // to four.
            pdc.Sincronizar_SQL(inicio, fim, true, false);
            Assert.Equal(2, pdc.estatistica.TotalProcessados);
            Assert.Equal(4, Directory.GetFiles(pastaRecebidos).Length);
        }

        [Fact]
        public void PDC_VendaSemDocumentoEServidorForaContamErro()
        {
            Ambiente.Gravar(new Venda { dt_nota = DateTime.Today });
            var pdc = new PDC();
            pdc.Sincronizar_SQL(DateTime.Today, DateTime.Today, false, true);
            // A sale with no document counts as an error, and Sincronizando is off again once the
            // run ends.
            Assert.Equal(1, pdc.estatistica.TotalErros);
            Assert.False(pdc.estatistica.Sincronizando);

            ParametrosSQL.PlataformaDoContador.EndPointUrl.Valor = "http://127.0.0.1:1/";
            Ambiente.Gravar(new Venda { dt_nota = DateTime.Today, XmlNFe = "<NFe/>" });
            pdc.Sincronizar_SQL(DateTime.Today, DateTime.Today, false, true);
            // Counts restart each run, so this gives two: the sale without a document fails again,
            // and the new one fails because nothing listens on port 1.
            Assert.Equal(2, pdc.estatistica.TotalErros);
        }

        [Fact]
        public void PDC_ArquivosDoMesSoComMesAtualEnviadosUmaVezPastaSumidaNoErro()
        {
            File.WriteAllText(Path.Combine(pastaXml, "mes.xml"), "<NFe>mes</NFe>");
            Directory.CreateDirectory(Path.Combine(pastaXml, "sub"));
            File.WriteAllText(Path.Combine(pastaXml, "sub", "velho.xml"), "<NFe>velho</NFe>");
            File.SetLastWriteTime(Path.Combine(pastaXml, "sub", "velho.xml"), DateTime.Now.AddMonths(-2));
            var sumida = Path.Combine(pastaXml, "sumida");
            // Without the database, the URL comes from the cfg file.
            var salvo = new PDC { EndPointUrl = Url };
            // Both folders go into the saved file, the missing one first, so the run must report
            // it and still go on to pastaXml.
            salvo.pastasOrigem.AddRange(new[] { sumida, pastaXml });
            salvo.SalvarArquivoCfg();
            var pdc = new PDC();
            pdc.LerArquivoCfg();

            // Only mes.xml, written this month, is sent; the missing folder is reported and the
            // other folder is still read.
            pdc.Sincronizar_Arquivos(false, false);
            Assert.Equal(1, pdc.estatistica.TotalProcessados);
            Assert.Equal(sumida + ": Pasta não encontrada", pdc.estatistica.Erros);
            // The first run did not mark mes.xml as sent, so it goes again here; this run does
            // mark it, so the next run finds nothing.
            pdc.Sincronizar_Arquivos(false, true);
            Assert.Equal(1, pdc.estatistica.TotalProcessados);
            pdc.Sincronizar_Arquivos(false, true);
            Assert.Equal(0, pdc.estatistica.TotalArquivos);
            // With the first flag set, both mes.xml and the older file in the subfolder are sent.
            pdc.Sincronizar_Arquivos(true, true);
            Assert.Equal(2, pdc.estatistica.TotalProcessados);
        }
    }
}
