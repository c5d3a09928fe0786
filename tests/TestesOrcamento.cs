/*
 * Exercises ArquivoORC, the budget-file import and export, against a cleared database and two new
 * folders per test. The constructor points the import and export directory parameters at those
 * folders, seeds one product and two payment forms, and sets the tip codes. Each test drops .orc,
 * .fin, .can, .lock or .CFG files into the import folder with the helper builders and calls
 * ArquivoORC. It then checks the parsed budget, the lists, the dialog titles captured by Dialogos,
 * and the files written to the export, LOG and ArquivoMorto folders.
 */
using JalbeRix;
using JalbeRix.Orcamento;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Testes
{
    public class TestesOrcamento
    {
        /// <summary>
        /// Column widths of a fixed-width item line, in the order Item passes its 21 fields. Fixo
        /// pads field i to LayoutItem[i], so the two must keep the same length and order.
        /// </summary>
        private static readonly int[] LayoutItem = { 13, 9, 13, 9, 38, 2, 5, 5, 3, 6, 8, 1, 14, 20, 8, 2, 2, 5, 2, 5, 7 };
        /// <summary>
        /// These are instance fields, and xUnit builds a new class instance per test, so every test
        /// gets its own empty import and export folders.
        /// </summary>
        private readonly string importacao = Ambiente.NovaPasta();
        private readonly string exportacao = Ambiente.NovaPasta();
        /// <summary>
        /// Expected owner text of a lock file: the machine name and user name joined by " | ". The
        /// J8 tests compare the lock file contents with it.
        /// </summary>
        private static readonly string usuario = Environment.MachineName + " | " + Environment.UserName;

        /// <summary>
        /// Clears the database first, so parameters stored by an earlier test are gone. The
        /// parameters and records written after it are the only configuration a test starts with.
        /// </summary>
        public TestesOrcamento()
        {
            Ambiente.LimparBanco();
            ParametrosSQL.Orcamento.DiretorioImportacao.Valor = importacao;
            ParametrosSQL.Orcamento.DiretorioExportacao.Valor = exportacao;
            // Parametros_ expects this to split into "GORJ" and "998". J7 expects the GORJ item
            // line to become orc.Gorjeta (4) instead of a list item.
            ParametrosSQL.Gorjeta.Codigos.Valor = "GORJ; 998";
            // Barcode 789 is the only registered product. When a file line for 789 has an empty
            // description, J7 expects "ARROZ" to come from this record.
            Ambiente.Gravar(new Mercadoria { CodBar = "789", descricao = "ARROZ" });
            // Form 2 is inactive, so J7's "00402" cheque payment line is expected to be dropped,
            // leaving only form 1.
            Ambiente.Gravar(new FormasPgto { CodForma = 1, DescForma = "Dinheiro" }, new FormasPgto { CodForma = 2, DescForma = "Cheque", Inativa = true });
        }

        private static string Fixo(int[] layout, params string[] campos)
        {
            // Each field is right-padded to its width but never cut. A longer field shifts every
            // later column, and more fields than widths would throw on layout[i]. Example: "789"
            // with width 13 becomes "789" followed by 10 spaces.
            return string.Concat(campos.Select((c, i) => c.PadRight(layout[i])));
        }

        private static string Item(string codBar, string qtd, string preco, string descricao)
        {
            // Only code, quantity, price and description vary; the other 17 columns are constant
            // across tests.
            return Fixo(LayoutItem, codBar, qtd, preco, "0", descricao, "UN", "18.00", "", "060", "", "", "A", "20261201120000", "LIVRE", "10063021", "", "01", "1.65", "01", "7.60", "1700100");
        }

        private void Arquivo(string nome, params string[] linhas)
        {
            // WriteAllLines with no lines creates an empty file. The .can, .CFG and similar marker
            // files rely on this, since only their presence matters.
            File.WriteAllLines(Path.Combine(importacao, nome), linhas);
        }

        private static string Validade(int dias)
        {
            // Builds a "013" record followed by now plus the given days as yyyyMMddHHmmss. A
            // negative count gives an already-expired budget, and Validade(1) is expected to give
            // tomorrow's date in orc.Validade.
            return "013" + DateTime.Now.AddDays(dias).ToString("yyyyMMddHHmmss");
        }

        [Fact]
        public void J6_ListaSemCanceladosAntigosEVencidosENaDataPedida()
        {
            // Case setup: a is plain; b and F have a matching .can; c is 40 days old, past the
            // default of 31 days; d has an expired .fin; e is 3 days old. Only a and e should be
            // listed.
            Arquivo("a.orc", Item("789", "1", "2", "X"));
            Arquivo("b.orc", Item("789", "1", "2", "X"));
            Arquivo("b.can");
            Arquivo("c.orc", Item("789", "1", "2", "X"));
            File.SetLastWriteTime(Path.Combine(importacao, "c.orc"), DateTime.Now.AddDays(-40));
            Arquivo("d.orc", Item("789", "1", "2", "X"));
            Arquivo("d.fin", Validade(-1));
            Arquivo("e.orc", Item("789", "1", "2", "X"));
            File.SetLastWriteTime(Path.Combine(importacao, "e.orc"), DateTime.Now.AddDays(-3));
            Arquivo("F.orc", Item("789", "1", "2", "X"));
            Arquivo("F.can");
            var arquivo = new ArquivoORC();

            arquivo.CarregarListaOrcamentos();
            // Waits until fewer than three entries remain before comparing, so the assertion does
            // not run on a partly filtered list.
            Ambiente.Aguardar(() => arquivo.ListaOrcamentos.Count < 3);
            Assert.Equal(new[] { "a", "e" }, arquivo.ListaOrcamentos.Select(o => o.Codigo).OrderBy(c => c));

            // With a date, only budgets written on that day are expected. Only e was set to three
            // days ago.
            arquivo.CarregarListaOrcamentos(DateTime.Now.AddDays(-3));
            Assert.Equal(new[] { "e" }, arquivo.ListaOrcamentos.Select(o => o.Codigo));

            // A missing import folder should produce two configuration-error dialogs and an empty
            // list, not an exception.
            ParametrosSQL.Orcamento.DiretorioImportacao.Valor = Path.Combine(importacao, "nenhuma");
            using (var dialogos = new Dialogos())
            {
                arquivo = new ArquivoORC();
                arquivo.CarregarListaOrcamentos();
                Assert.Equal(new[] { "Erro na configuração de Orçamento", "Erro na configuração de Orçamento" }, dialogos.Titulos);
            }
            Assert.Empty(arquivo.ListaOrcamentos);
        }

        [Fact]
        public void Parametros_NuncaGravadoLeOPadraoEGravadoVoltaDoBanco()
        {
            // 31 is read while the parameter was never stored. After 5 is written, the same
            // property must return it from the database.
            Assert.Equal(31, ParametrosSQL.Orcamento.DaysToDead.Valor);
            ParametrosSQL.Orcamento.DaysToDead.Valor = 5;
            Assert.Equal(5, ParametrosSQL.Orcamento.DaysToDead.Valor);
            Assert.Equal(new[] { "GORJ", "998" }, ParametrosSQL.Gorjeta.CodigosGorjeta());
        }

        [Fact]
        public void J7_CarregaOrcamentoFixoComFin()
        {
            // Only 789 and 111 should survive. GORJ goes to Gorjeta, while zero quantity (222), no
            // description on an unregistered code (333) and zero price (444) are rejected. Total =
            // 2 × 5.50 + 1 × 3 = 14.
            Arquivo("q1.orc",
                Item("789", "2", "5.50", ""),
                Item("111", "1", "3", "FEIJAO"),
                Item("GORJ", "1", "4", "GORJETA"),
                Item("222", "0", "1", "ZERO"),
                Item("333", "1", "1", ""),
                Item("444", "1", "0", "SEM PRECO"));
            // Each .fin line starts with a three-digit record type. 001 carries seller 07 and its
            // name, 002 the client, with "J" after the code giving "pj". 003 carries the discount,
            // 004 the payments, 005 a trade-in of 1 at 2.50, 006 the notes, 008 "1" the wholesale
            // flag, and 013 the validity.
            Arquivo("q1.fin",
                "00107JOAO VENDEDOR",
                "002000123J" + "12.345.678/0001-90".PadRight(18) + "ISENTO".PadRight(20) + "CLIENTE EXEMPLO LTDA".PadRight(30)
                    + "RUA DAS FLORES 100".PadRight(40) + "CENTRO".PadRight(20) + "CAMPINAS".PadRight(25) + "SP" + "13000-000" + "1999999999".PadRight(20),
                "003" + "5.00".PadRight(15) + "25.00".PadRight(16),
                "00401" + "DINHEIRO".PadRight(16) + "20.00".PadRight(12) + "N" + "ID1",
                "00402" + "CHEQUE".PadRight(16) + "5.00".PadRight(12) + "N",
                "005" + "555".PadRight(13) + "TROCA".PadRight(38) + "1".PadRight(10) + "2.50",
                "006ENTREGAR A TARDE",
                "0081",
                Validade(1));
            var arquivo = new ArquivoORC();
            using (var dialogos = new Dialogos())
            {
                // Loading still returns true even though rejected lines raised three file-error
                // dialogs and one import-error dialog.
                Assert.True(arquivo.CarregarOrcamento("q1"));
                Assert.Equal(new[] { "Erro no arquivo de orçamento", "Erro no arquivo de orçamento", "Erro no arquivo de orçamento", "Erro na importação do Orçamento" }, dialogos.Titulos);
            }
            var orc = arquivo.OrcamentoAtivo;
            Assert.Equal(new[] { "789", "111" }, orc.ListaItens.Select(i => i.CodBar));
            var arroz = orc.ListaItens[0];
            Assert.Equal("ARROZ", arroz.Descricao);
            Assert.Equal("10", arroz.Tipo);
            Assert.Equal(7, arroz.Cod_Vendedor);
            // Item notes tag the source budget code together with that line's ID column ("LIVRE").
            Assert.Equal("<ORC>q1</ORC><ID>LIVRE</ID>", arroz.Obs);
            Assert.Equal(14m, orc.Total);
            Assert.Equal(4m, orc.Gorjeta);
            // The 001 record is expected to store seller 7 with its name in the database.
            Assert.Equal("JOAO VENDEDOR", new Entities(WelroRelSQL.StringConnection()).Funcionarios.Find(7).Nome);
            Assert.Equal(new[] { "000123", "pj", "12.345.678/0001-90", "CLIENTE EXEMPLO LTDA", "CAMPINAS", "SP", "1999999999" },
                new[] { orc.Cliente.Codigo, orc.Cliente.Tipo, orc.Cliente.CpfCnpj, orc.Cliente.Nome, orc.Cliente.Municipio, orc.Cliente.UF, orc.Cliente.Telefone });
            Assert.Equal(5m, orc.Desconto);
            Assert.Equal(2.5m, orc.ListaTrocas.Single().SubTotal);
            var pagamento = orc.ListaPagamento.Single();
            Assert.Equal(1, pagamento.CodigoInterno);
            // Payment notes take the ID ("ID1") that follows the 004 record's fields.
            Assert.Equal("<ORC>q1</ORC><ID>ID1</ID>", pagamento.Obs);
            Assert.Equal("ENTREGAR A TARDE\n", orc.Obs);
            Assert.True(orc.Atacado);
            Assert.Equal(DateTime.Now.AddDays(1).Date, orc.Validade.Date);
        }

        [Fact]
        public void J7_CarregaOrcamentoDelimitado()
        {
            // An empty Delimitado.CFG in the import folder switches both reading and writing to
            // quoted, comma-separated records.
            Arquivo("Delimitado.CFG");
            // A comma inside quotes stays in the description, and "1,50" with a decimal comma must
            // read as 1.5.
            Arquivo("q2.orc", "\"789\",\"3\",\"1,50\",\"0\",\"ARROZ, TIPO 1\",\"KG\",\"18.00\",\"\",\"060\",\"\",\"\",\"Z\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\"");
            // "F" after the client code gives type "pf".
            Arquivo("q2.fin", "\"002\",\"000456F123.456.789-00\"", "\"003\",\"2.00\"");
            var arquivo = new ArquivoORC();

            Assert.True(arquivo.CarregarOrcamento("q2"));
            var item = arquivo.OrcamentoAtivo.ListaItens.Single();
            Assert.Equal(new object[] { "ARROZ, TIPO 1", 1.5m, "99" }, new object[] { item.Descricao, item.ValorUnitario, item.Tipo });
            Assert.Equal(new[] { "000456", "pf", "123.456.789-00" }, new[] { arquivo.OrcamentoAtivo.Cliente.Codigo, arquivo.OrcamentoAtivo.Cliente.Tipo, arquivo.OrcamentoAtivo.Cliente.CpfCnpj });
            Assert.Equal(2m, arquivo.OrcamentoAtivo.Desconto);
        }

        [Fact]
        public void J7_LinhaDeClienteCurtaNaoAbortaACarga()
        {
            Arquivo("q8.orc", Item("789", "1", "2", "X"));
            // A client record cut short after its code must still load. The code may keep padding,
            // hence the Trim.
            Arquivo("q8.fin", "00212");
            var arquivo = new ArquivoORC();

            Assert.True(arquivo.CarregarOrcamento("q8"));
            Assert.Equal("12", arquivo.OrcamentoAtivo.Cliente.Codigo.Trim());
        }

        [Fact]
        public void J7_RecusaOrcamentoInexistenteEVencido()
        {
            Arquivo("q3.orc", Item("789", "1", "2", "X"));
            Arquivo("q3.fin", Validade(-1));
            var arquivo = new ArquivoORC();
            using (var dialogos = new Dialogos())
            {
                // A missing budget and an expired one each return false with their own dialog
                // title, and OrcamentoAtivo ends with no items.
                Assert.False(arquivo.CarregarOrcamento("nenhum"));
                Assert.False(arquivo.CarregarOrcamento("q3"));
                Assert.Equal(new[] { "Erro na importação do arquivo ORC", "Importação do arquivo ORC" }, dialogos.Titulos);
            }
            Assert.Empty(arquivo.OrcamentoAtivo.ListaItens);
        }

        [Fact]
        public void J8_BloqueiaEDesbloqueia()
        {
            var arquivo = new ArquivoORC();
            var orc = new orcamento(ParametrosSQL.Orcamento.TipoOrcamento.ArquivoORC) { Codigo = "q4" };
            var trava = Path.Combine(importacao, "q4.lock");

            // Locking writes <code>.lock in the import folder with the owner text, and unlocking
            // deletes it.
            Assert.True(arquivo.BloquearOrcamento(orc, false));
            Assert.Equal(usuario, File.ReadAllText(trava));
            Assert.True(arquivo.DesbloquearOrcamento(orc));
            Assert.False(File.Exists(trava));
        }

        [Fact]
        public void J8_TravaDeOutroUsuarioSoCedeAForca()
        {
            var arquivo = new ArquivoORC();
            var orc = new orcamento(ParametrosSQL.Orcamento.TipoOrcamento.ArquivoORC) { Codigo = "q5" };
            var trava = Path.Combine(importacao, "q5.lock");
            // A lock owned by someone else makes a normal lock fail and records the owner in
            // BloqueadoPor. Unlock refuses and keeps the file; only force = true takes the lock
            // over.
            File.WriteAllText(trava, "OUTRA | PESSOA");

            Assert.False(arquivo.BloquearOrcamento(orc, false));
            Assert.Equal("OUTRA | PESSOA", orc.BloqueadoPor);
            Assert.False(arquivo.DesbloquearOrcamento(orc));
            Assert.True(File.Exists(trava));
            Assert.True(arquivo.BloquearOrcamento(orc, true));
            Assert.Equal(usuario, File.ReadAllText(trava));
        }

        private static dadosCupom Cupom()
        {
            // Export file names use IdentificacaoCupom. Its trailing number is expected in record
            // 010 ("010000321") and the emission time in record 011.
            var cupom = new dadosCupom
            {
                IdentificacaoCupom = "CX01_20261214_000321",
                Total = 13,
                DataHoraEmissao = new DateTime(2026, 12, 14, 10, 0, 0),
                ChaveDeAcesso = "35261200000000000000650010000003211000003210",
            };
            // 2 × 7 = 14 gross with DescontoRateio 1 should give "1.00" and "14.00" in record 003.
            // The "<ORC>q6</ORC>" note ties the item to budget q6, giving "009q6;".
            cupom.ListaItens.Add(new itensCupom { CodBar = "789", Qtd = 2, ValorUnitario = 7, Descricao = "ARROZ", Aliquota = "18.00", Cod_Vendedor = 7, Vendedor_Nome = "JOAO VENDEDOR", Obs = "<ORC>q6</ORC>", DescontoRateio = 1 });
            // A kit entry (Kit = -1) must not be exported: the .ORC output holds a single line.
            cupom.ListaItens.Add(new itensCupom { CodBar = "KIT", Kit = -1 });
            cupom.ListaPagamento.Add(new pagOrc { Codigo = 1, Descricao = "DINHEIRO", ValorPago = 13, Especial = "N" });
            return cupom;
        }

        private string[] Exportado(string pasta, string extensao)
        {
            return File.ReadAllLines(Path.Combine(pasta, "CX01_20261214_000321" + extensao));
        }

        [Fact]
        public void J9_VendaFinalizadaExportaEMoveOrcamentosVendidos()
        {
            Arquivo("q6.orc", Item("789", "2", "7", "ARROZ"));
            Arquivo("q6.fin", "0081");
            var arquivo = new ArquivoORC();
            var orc = new orcamento(ParametrosSQL.Orcamento.TipoOrcamento.ArquivoORC) { Codigo = "q6", Obs = "OBS Q6" };
            // Locking, then adding to the sold list, makes VendaFinalizada treat q6 as sold.
            // Afterwards the import folder must be empty, with its .orc and .fin logged, and the
            // sold list cleared.
            arquivo.BloquearOrcamento(orc, false);
            arquivo.ListarOrcamentosVendidos().Add(orc);

            arquivo.VendaFinalizada(true, Cupom());

            var fin = Exportado(exportacao, ".FIN");
            // Numeric fields are left-padded and text fields right-padded; record 006 is padded to
            // 100 and 014 to 47.
            Assert.Equal(new[]
            {
                "00107" + "JOAO VENDEDOR".PadRight(30),
                "003" + "1.00".PadLeft(15) + "14.00".PadLeft(16),
                "00401" + "DINHEIRO".PadRight(16) + "13.00".PadLeft(12) + "N",
                "009q6;",
                "010000321",
                "01120261214100000",
                "006" + "OBS Q6".PadRight(100),
                "014" + "35261200000000000000650010000003211000003210".PadRight(47),
            }, fin);
            var itens = Exportado(exportacao, ".ORC");
            // Quantity and price are written with three decimals, right-aligned in widths 9 and
            // 13, matching LayoutItem.
            Assert.StartsWith("789".PadRight(13) + "    2.000" + "        7.000", itens.Single());
            // The log folder is LOG/yyyyMM/dd under the import folder, and copies there are
            // prefixed with the coupon identification.
            var log = Path.Combine(importacao, "LOG", DateTime.Now.ToString("yyyyMM"), DateTime.Now.ToString("dd"));
            Assert.Equal(fin, Exportado(log, ".FIN"));
            Assert.True(File.Exists(Path.Combine(log, "CX01_20261214_000321.q6.orc")));
            Assert.True(File.Exists(Path.Combine(log, "CX01_20261214_000321.q6.fin")));
            Assert.Empty(Directory.GetFiles(importacao));
            Assert.Empty(arquivo.ListarOrcamentosVendidos());
        }

        [Fact]
        public void J9_DelimitadoEscreveCadaRegistroEntreAspas()
        {
            Arquivo("Delimitado.CFG");
            var arquivo = new ArquivoORC();

            arquivo.VendaFinalizada(true, Cupom());

            // In delimited mode text fields are quoted and numbers are written bare.
            Assert.StartsWith("\"789\",2.000,7.000,0.00,\"ARROZ\",\"\",\"18.00\",0.00,", Exportado(exportacao, ".ORC").Single());
            // The 003 record keeps its fixed-width content, wrapped as one quoted field.
            Assert.Contains("\"003\",\"           1.00           14.00\"", Exportado(exportacao, ".FIN"));
            Assert.Contains("\"009\",\"q6;\"", Exportado(exportacao, ".FIN"));
        }

        [Fact]
        public void J10_VendaCanceladaExportaCan()
        {
            var arquivo = new ArquivoORC();
            arquivo.VendaCancelada(new dadosCupom { IdentificacaoCupom = "CX01_20261214_000322" });
            // The .CAN holds record 010 with the identification's trailing number. An
            // identification without one should give an empty file.
            Assert.Equal("010000322" + Environment.NewLine, File.ReadAllText(Path.Combine(exportacao, "CX01_20261214_000322.CAN")));

            arquivo.VendaCancelada(new dadosCupom { IdentificacaoCupom = "SEMNUMERO" });
            Assert.Equal("", File.ReadAllText(Path.Combine(exportacao, "SEMNUMERO.CAN")));
        }

        [Fact]
        public void J11_MoveParaArquivoMorto()
        {
            Arquivo("Q7.ORC", "x");
            var arquivo = new ArquivoORC();
            arquivo.MoverParaArquivoMorto("Q7");
            Assert.False(File.Exists(Path.Combine(importacao, "Q7.ORC")));
            // The file should move to ArquivoMorto/yyyyMMdd with a prefix ending in "_Q7.ORC".
            Assert.Single(Directory.GetFiles(Path.Combine(importacao, "ArquivoMorto", DateTime.Now.ToString("yyyyMMdd")), "*_Q7.ORC"));
        }
    }
}
