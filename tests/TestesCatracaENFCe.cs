/*
 * Checks how turnstile commands are written as numbered XML packets into the configured folder,
 * and how NFC-e error messages are logged per document. Each test gets a fresh instance, so before
 * anything runs the constructor clears the database, makes a new folder and points the Diretorio
 * setting at it. Pacotes then waits for the expected number of files and reads them in name order.
 * The log test saves both by emission date, series and number and by sale id, then reads both back
 * through one call.
 */
using JalbeRix;
using JalbeRix.Orcamento.Catraca;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace Testes
{
    public class TestesCatracaENFCe
    {
        private readonly string pasta = Ambiente.NovaPasta();

        public TestesCatracaENFCe()
        {
            // Runs before every test because xUnit creates a new instance per test, so settings
            // changed by one test do not reach the next.
            Ambiente.LimparBanco();
            ParametrosSQL.Catraca.AcessoSolucoes.Diretorio.Valor = pasta;
        }

        private string[] Pacotes(int quantos)
        {
            Ambiente.Aguardar(() => Directory.GetFiles(pasta).Length >= quantos);
            // Waiting only proves the files exist; the short pause lets the last file finish being
            // written before it is read.
            Thread.Sleep(100);
            // Sorting by path puts packets in sequence order, since the names are zero-padded
            // numbers.
            return Directory.GetFiles(pasta).OrderBy(f => f).Select(f => File.ReadAllText(f, Encoding.GetEncoding("ISO-8859-1"))).ToArray();
        }

        [Fact]
        public void J12_BloquearELiberarGravamUmPacoteCadaComAsComandasDoTamanho()
        {
            iCatraca catraca = new AcessoSolucoes();
            // With the default Tamanho of 3, only 123 and the trimmed 456 are written; 12 and 4567
            // are skipped, giving two rows.
            catraca.Bloquear(new List<string> { "123", "12", "4567", " 456 " });
            Assert.Single(Pacotes(1));
            catraca.Liberar(new List<string> { "789" });

            var pacotes = Pacotes(2);
            Assert.Equal(new[] { "00001.xml", "00002.xml" }, Directory.GetFiles(pasta).Select(Path.GetFileName).OrderBy(f => f));
            Assert.Contains("<ROW RowState=\"4\" ID_COMANDA=\"123\" EVENTO=\"C\" />", pacotes[0]);
            Assert.Contains("<ROW RowState=\"4\" ID_COMANDA=\"456\" EVENTO=\"C\" />", pacotes[0]);
            Assert.Equal(2, pacotes[0].Split(new[] { "<ROW " }, StringSplitOptions.None).Length - 1);
            Assert.Contains("<ROW RowState=\"4\" ID_COMANDA=\"789\" EVENTO=\"L\" />", pacotes[1]);
            // Parsing proves the second packet is well-formed XML, since it throws otherwise.
            System.Xml.Linq.XDocument.Parse(pacotes[1]);
        }

        [Fact]
        public void J12_SemComandaDoTamanhoPastaEmBrancoOuSemCatracaNadaGravam()
        {
            new AcessoSolucoes().Bloquear(new List<string> { "12345" });
            new SemCatraca().Bloquear(new List<string> { "123" });
            ParametrosSQL.Catraca.AcessoSolucoes.Diretorio.Valor = " ";
            new AcessoSolucoes().Liberar(new List<string> { "123" });
            // Pacotes(0) returns at once, so this checks that none of the three calls above left a
            // file.
            Assert.Empty(Pacotes(0));
        }

        [Fact]
        public void J12_PastaInexistenteOuTamanhoInvalidoLancam()
        {
            ParametrosSQL.Catraca.AcessoSolucoes.Diretorio.Valor = Path.Combine(pasta, "nao_existe");
            Assert.Throws<DirectoryNotFoundException>(() => new AcessoSolucoes().Bloquear(new List<string> { "123" }));
            ParametrosSQL.Catraca.AcessoSolucoes.Diretorio.Valor = pasta;
            ParametrosSQL.Catraca.AcessoSolucoes.Tamanho.Valor = 14;
            // Assert.Throws demands the exact type, so the invalid size must raise a plain
            // Exception, not a subclass.
            Assert.Throws<Exception>(() => new AcessoSolucoes().Liberar(new List<string> { "123" }));
        }

        [Fact]
        public void J13_LogDaNFCePorDocumentoEPorVenda()
        {
            var emissao = new DateTime(2026, 1, 5);
            var logs = Path.Combine(NtClass.ProtNt.DiretorioLogs, "Log_NFCe");
            if (Directory.Exists(logs))
                Directory.Delete(logs, true);
            JalbeRix.LOG.NFCe.Salvar(emissao, "1", 55, new List<string> { "Rejeição 225", "Falha no schema" });
            Ambiente.Gravar(new Venda { dt_nota = emissao, Serie = "1", Numero = 55, XmlNFe = "<NFe/>" });
            int id;
            using (var db = new Entities(WelroRelSQL.StringConnection()))
                id = db.Vendas.Single().id_Venda;
            // Saving by sale id lands in the same log as saving by that sale's date, series and
            // number.
            JalbeRix.LOG.NFCe.Salvar(id, new List<string> { "Rejeição 539" });
            // An empty list adds nothing: the expected log holds only two blocks, each made of its
            // lines, then ---, then a blank line.
            JalbeRix.LOG.NFCe.Salvar(id, new List<string>());

            var nl = Environment.NewLine;
            Assert.Equal("Rejeição 225" + nl + "Falha no schema" + nl + "---" + nl + nl + "Rejeição 539" + nl + "---" + nl + nl,
                JalbeRix.LOG.NFCe.Recuperar(emissao, "1", 55));
            Assert.Equal("", JalbeRix.LOG.NFCe.Recuperar(emissao, "1", 56));
        }
    }
}
