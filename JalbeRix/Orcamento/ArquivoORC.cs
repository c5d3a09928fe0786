/*
 * Reads sales quotes stored as files in an import directory and writes finished or cancelled sales
 * back out as files. Each quote is an .orc file with one line per item, plus an optional .fin file
 * of coded header records. Listing a quote reads only its file name. A background thread then
 * archives cancelled or stale files and another fills in header data from each .fin under
 * travaFIN. Loading a quote parses its items and full header. Selling a quote moves its files into
 * the log folder and writes .FIN/.ORC exports. The shared Delimitado flag decides whether all
 * Formata overloads and Separador produce quoted comma-separated text or fixed-width text.
 */
using NtClass;
using NtClass.Code;
using NtClass.Controls.ntGrid;
using ntClass.Forms;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace JalbeRix.Orcamento
{
    /// <summary>
    /// File-backed quote source: quotes come from the import directory, and sold or cancelled
    /// coupons go to the export and log directories.
    /// </summary>
    public class ArquivoORC : BaseOrcamento
    {
        #region Variaveis Publicas      

        /// <summary>
        /// After VerificaDiretorio succeeds, a non-empty value ends in a backslash, because every
        /// path below is built by plain concatenation.
        /// </summary>
        protected string DiretorioImportacao;
        /// <summary>
        /// Optional. When empty, VendaFinalizada writes no export, and VendaCancelada writes its
        /// .CAN only to the log.
        /// </summary>
        protected string DiretorioExportacao;

        /// <summary>
        /// True gives quoted, comma-separated fields and false gives fixed-width fields.
        /// VerificaDiretorio overwrites it from the presence of Delimitado.CFG whenever the import
        /// directory is valid.
        /// </summary>
        protected bool Delimitado = true;
        /// <summary>
        /// When set, the client name in record 002 is 50 characters wide instead of 30, and every
        /// later field in that record shifts 20 positions right.
        /// </summary>
        protected bool NomeClienteExtendido = false;
        // Taken by the thread that reads the list's FIN files and by the export that switches
        // Delimitado, so the thread never parses with the flag switched off.
        private readonly object travaFIN = new object();

        public override ParametrosSQL.Orcamento.TipoOrcamento TipoOrcamento { get; set; } = ParametrosSQL.Orcamento.TipoOrcamento.ArquivoORC;

        private string diretorioArquivoMorto = "";
        public string DiretorioArquivoMorto
        {
            get
            {
                if (diretorioArquivoMorto == "")
                {
                    // The folder name uses the date of the first access. Because the value is
                    // cached, later calls on the same instance keep that day's folder.
                    diretorioArquivoMorto = DiretorioImportacao + "ArquivoMorto\\" + DateTime.Now.ToString("yyyyMMdd") + "\\";
                    if (!Directory.Exists(diretorioArquivoMorto)) { Directory.CreateDirectory(diretorioArquivoMorto); }
                }
                return diretorioArquivoMorto;
            }
        }
        /// <summary>
        /// Age limit in days, measured from an .orc file's last write time. Older files are
        /// archived by ListaArquivos.
        /// </summary>
        private int diasParaMorrer = 31;
        public int DiasParaMorrer
        {
            get { return diasParaMorrer; }
            // Values below 1 are clamped, so 0 or -5 becomes 1.
            set { if (value < 1) diasParaMorrer = 1; else diasParaMorrer = value; }
        }

        private string diretorioLog = "";
        public string DiretorioLog
        {
            get
            {
                if (diretorioLog == "")
                {
                    // Produces two levels, LOG\yyyyMM\dd\, created on first access and cached for
                    // the life of the instance like DiretorioArquivoMorto.
                    diretorioLog = DiretorioImportacao + "LOG\\" + DateTime.Now.ToString("yyyyMM/dd").Replace("/", "\\") + "\\";
                    if (!Directory.Exists(diretorioLog)) { Directory.CreateDirectory(diretorioLog); }
                }
                return diretorioLog;
            }
        }
        /// <summary>
        /// True only when an export directory is configured with non-blank text.
        /// </summary>
        public bool exportaOrc { get { return !string.IsNullOrWhiteSpace(DiretorioExportacao); } }
        #endregion
        #region Construtor

        public ArquivoORC()
        {
            // Values are trimmed before VerificaDiretorio appends the trailing backslash.
            // DiasParaMorrer goes through its clamping setter.
            DiretorioImportacao = ParametrosSQL.Orcamento.DiretorioImportacao.Valor.Trim();
            DiretorioExportacao = ParametrosSQL.Orcamento.DiretorioExportacao.Valor.Trim();
            DiasParaMorrer = ParametrosSQL.Orcamento.DaysToDead.Valor;
            // Also reads the marker files that set Delimitado, NomeClienteExtendido and
            // EditarOrcamento. If the configuration is invalid, it can show a message box during
            // construction.
            VerificaDiretorio();
        }

        #endregion
        #region Exportar Arquivo ORC

        /// <summary>
        /// Runs only for a successful sale. It first finds the quote files the coupon came from,
        /// unlocks them and moves their .orc/.fin into the log folder named after the coupon. It
        /// then writes one FIN/ORC pair describing the whole sale, to the export directory and
        /// again to the log folder.
        /// </summary>
        public override void VendaFinalizada(bool sucesso, dadosCupom cupom)
        {
            if (!sucesso) return;

            string codigos_orc = "";
            string codCliente = "";

            // Includes quotes already marked as sold plus any quote named in an item's <ORC> tag,
            // reloaded from disk.
            List<orcamento> LOrcs = restauraOrcamentosVendidos(cupom);
            foreach (orcamento orc in LOrcs)
            {
                if (orc.tipoOrcamento != ParametrosSQL.Orcamento.TipoOrcamento.ArquivoORC) continue;

                DesbloquearOrcamento(orc);

                // The first quote that has a client code supplies the client for record 002.
                if (string.IsNullOrWhiteSpace(codCliente))
                    codCliente = orc.Cliente.Codigo;
                // Codes accumulate with a trailing semicolon each, for example "123;456;", and
                // form record 009.
                codigos_orc += orc.Codigo + ";";

                string caminho = DiretorioImportacao + orc.Codigo + ".orc";
                string caminhoFIN = DiretorioImportacao + orc.Codigo + ".fin";

                string caminho_Log = DiretorioLog + cupom.IdentificacaoCupom + "." + orc.Codigo + ".orc";
                string caminhoFIN_Log = DiretorioLog + cupom.IdentificacaoCupom + "." + orc.Codigo + ".fin";

                // If the .orc move fails, the .fin move is not tried. Either failure is ignored
                // and the export still runs.
                try
                {
                    File.Move(caminho, caminho_Log);
                    File.Move(caminhoFIN, caminhoFIN_Log);
                }
                catch { };
            }

            // The whole export holds travaFIN because it repeatedly switches Delimitado. The
            // background FIN reader holds the same lock while parsing with that flag.
            lock (travaFIN)
            if (DiretorioExportacao != "")
            {
                StringBuilder arqCupomFIN = new StringBuilder();
                StringBuilder arqCupomORC = new StringBuilder();

                // Base path without extension; ".FIN" and ".ORC" are appended when the files are
                // written.
                string caminho_venda = DiretorioExportacao + cupom.IdentificacaoCupom;
                // Sum of every exported item's DescontoRateio, added into both totals of record
                // 003.
                decimal rateioDesconto = 0;

                foreach (itensCupom item in cupom.ListaItens)
                {
                    // Items with a negative Kit value are left out of the export.
                    if (item.Kit < 0) continue;

                    // One ORC line has 21 fields whose widths match the SplitFixo layout in
                    // CarregarOrcamento: 13,9,13,9,38,2,5,5,3,6,8,1,14,20,8,2,2,5,2,5,7. In fixed
                    // mode Separador adds nothing, so the widths alone delimit the fields.
                    arqCupomORC.Append(Formata(item.CodBar, 13) + Separador());
                    // In fixed mode a quantity of 2.5 becomes "2.500" padded left to nine
                    // characters.
                    arqCupomORC.Append(Formata(item.Qtd, 9, 3) + Separador());
                    arqCupomORC.Append(Formata(item.ValorUnitario, 13, 3) + Separador());
                    arqCupomORC.Append(Formata(item.Desconto, 9, 2) + Separador());
                    arqCupomORC.Append(Formata(item.Descricao, 38) + Separador());
                    arqCupomORC.Append(Formata(item.SiglaUnidade, 2) + Separador());
                    // The rate is right-aligned first, because Formata trims only trailing spaces,
                    // so "18" stays "   18".
                    arqCupomORC.Append(Formata(item.Aliquota.PadLeft(5), 5) + Separador());
                    // Always zero, written as "0.00", or " 0.00" in fixed mode.
                    arqCupomORC.Append(Formata(0, 5, 2) + Separador());
                    arqCupomORC.Append(Formata(item.CstIcms, 3) + Separador());
                    arqCupomORC.Append(Formata("", 6) + Separador());   //CAMPO 11 CLASSIFICAÇÃO DE ITEM
                    arqCupomORC.Append(Formata("", 8) + Separador());   //CAMPO 12 ESTOQUE
                    arqCupomORC.Append(Formata("M", 1) + Separador());  //CAMPO 13 MOVIMENTA?
                    arqCupomORC.Append(Formata(DateTime.Now) + Separador());    //CAMPO 14 DATAHORA


                    // The free field comes from CampoLivre when set, otherwise from an <ID> tag in
                    // the item's Obs.
                    string campoLivre = "";
                    if (!string.IsNullOrWhiteSpace(item.CampoLivre))
                        campoLivre = item.CampoLivre;
                    else if (item.Obs != null)
                    {
                        // The greedy pattern captures from the first <ID> to the last </ID> in
                        // Obs.
                        string s1 = System.Text.RegularExpressions.Regex.Match(item.Obs, "<ID>(.*)</ID>").Groups[1].Value;
                        if (!string.IsNullOrEmpty(s1)) campoLivre = s1;

                        s1 = System.Text.RegularExpressions.Regex.Match(item.Obs, "<ORC>(.*)</ORC>").Groups[1].Value;
                        // The code is added only if absent. Prefixing ";" stops a partial match,
                        // so "12" does not match inside "112;".
                        if (!string.IsNullOrEmpty(s1)) if (!(";" + codigos_orc).Contains(";" + s1 + ";")) codigos_orc += s1 + ";";
                    }
                    arqCupomORC.Append(Formata(campoLivre, 20) + Separador());   //CAMPO 15 CAMPO LIVRE

                    arqCupomORC.Append(Formata(item.Ncm, 8) + Separador());     //CAMPO 16 NCM
                    arqCupomORC.Append(Formata(item.NcmEx, 2) + Separador());   //CAMPO 17 NCM EX
                    arqCupomORC.Append(Formata(item.CstPis, 2) + Separador());  //CAMPO 18 CST PIS
                    arqCupomORC.Append(Formata(item.AliquotaPis, 5) + Separador());  //CAMPO 19 ALIQUOTA PIS
                    arqCupomORC.Append(Formata(item.CstCofins, 2) + Separador());  //CAMPO 20 CST COFINS
                    arqCupomORC.Append(Formata(item.AliquotaCofins, 5) + Separador());  //CAMPO 21 ALIQUOTA COFINS
                    // Dots are removed from CEST. The last field ends the line instead of taking a
                    // separator.
                    arqCupomORC.Append(Formata(item.Cest.Replace(".", ""), 7) + Environment.NewLine);    //CAMPO 22 CEST
                    rateioDesconto += item.DescontoRateio;
                }

                // Each FIN record is a three-digit code, a separator and one body. The body is
                // built with Delimitado off, so its subfields are fixed-width. Formata then wraps
                // the whole body as a single field, for example "002","<fixed text>" in delimited
                // mode. RecuperaFIN joins those two fields back into fixed-width text, so the same
                // offsets serve both formats.
                bool DelimitadoBack = Delimitado;
                // Record 001 takes the first item with a seller: a two-digit code followed by a
                // 30-character name.
                itensCupom vendedorOrc = cupom.ListaItens.Where(i => i.Cod_Vendedor != 0).FirstOrDefault();
                if (vendedorOrc != null)
                {
                    Delimitado = false;
                    string arrVend = Formata(vendedorOrc.Cod_Vendedor.ToString("00"), 2) + Formata(vendedorOrc.Vendedor_Nome, 30);
                    Delimitado = DelimitadoBack;
                    arqCupomFIN.Append(Formata("001", 3) + Separador() + Formata(arrVend, arrVend.Length) + Environment.NewLine);
                }

                // Falls back to the coupon's client when no quote supplied one.
                if (string.IsNullOrWhiteSpace(codCliente)) codCliente = cupom.Cliente.Codigo;
                // Record 002 is written unless both the CPF/CNPJ and the client code are blank.
                if (!(string.IsNullOrWhiteSpace(cupom.Cliente.CpfCnpj) && string.IsNullOrWhiteSpace(codCliente)))
                {
                    Delimitado = false;
                    // Field offsets after the record code mirror RecuperaFIN: code 6, type 1,
                    // document 18, RG/IE 20, name 30 or 50, then address 40, district 20, city 25,
                    // UF 2, CEP 9 and phone 20.
                    int tam = NomeClienteExtendido ? 20 : 0;
                    string arrCli = Formata(codCliente, 6)
                            + Formata(cupom.Cliente.Tipo == "pj" ? "J" : "F", 1)
                            + Formata(cupom.Cliente.CpfCnpj, 18)
                            + Formata(cupom.Cliente.RgIe, 20)
                            + Formata(cupom.Cliente.Nome, 30 + tam)
                            + Formata(cupom.Cliente.Endereco, 40)
                            + Formata(cupom.Cliente.Bairro, 20)
                            + Formata(cupom.Cliente.Municipio, 25)
                            + Formata(cupom.Cliente.UF, 2)
                            + Formata(cupom.Cliente.CEP, 9)
                            + Formata(cupom.Cliente.Telefone, 20);
                    Delimitado = DelimitadoBack;
                    arqCupomFIN.Append(Formata("002", 3) + Separador() + Formata(arrCli, arrCli.Length) + Environment.NewLine);
                }

                Delimitado = false;
                // Record 003 holds the total discount (15 wide) and the gross total (16 wide). For
                // example, Total 90, Desconto 5 and rateio 5 give "10.00" and "100.00".
                // RecuperaFIN reads back only the first value.
                string arrTotais = Formata(cupom.Desconto + rateioDesconto, 15, 2)
                    + Formata(cupom.Total + cupom.Desconto + rateioDesconto, 16, 2);
                Delimitado = DelimitadoBack;
                arqCupomFIN.Append(Formata("003", 3) + Separador() + Formata(arrTotais, arrTotais.Length) + Environment.NewLine);

                // One record 004 per payment: code 2, description 16, amount 12, special flag 1,
                // then a 20-character ID only when the payment's Obs carries an <ID> tag.
                foreach (pagOrc pOrc in cupom.ListaPagamento)
                {
                    Delimitado = false;
                    string arrPagto = Formata(pOrc.Codigo.ToString("00"), 2)
                        + Formata(pOrc.Descricao, 16)
                        + Formata(pOrc.ValorPago, 12, 2)
                        + Formata(pOrc.Especial, 1);
                    if (!string.IsNullOrEmpty(pOrc.Obs)) { 
                        string s1 = System.Text.RegularExpressions.Regex.Match(pOrc.Obs, "<ID>(.*)</ID>").Groups[1].Value;
                        if (!string.IsNullOrEmpty(s1)) arrPagto += Formata(s1, 20);
                    }
                    
                    Delimitado = DelimitadoBack;
                    arqCupomFIN.Append(Formata("004", 3) + Separador() + Formata(arrPagto, arrPagto.Length) + Environment.NewLine);
                }

                // One record 005 per returned item: barcode 13, description 38, quantity 10 and
                // unit price 13, matching the reader's 3/13/38/10/13 split.
                foreach (trocaOrc tOrc in cupom.ListaTrocas)
                {
                    Delimitado = false;
                    string arrTroca = Formata(tOrc.CodBar, 13)
                        + Formata(tOrc.Descricao, 38)
                        + Formata(tOrc.Qtd, 10, 3)
                        + Formata(tOrc.ValorUnitario, 13, 3);
                    Delimitado = DelimitadoBack;
                    arqCupomFIN.Append(Formata("005", 3) + Separador() + Formata(arrTroca, arrTroca.Length) + Environment.NewLine);
                }

                if (codigos_orc != "")
                    arqCupomFIN.Append(Formata("009", 3) + Separador() + Formata(codigos_orc, codigos_orc.Length) + Environment.NewLine);
                try
                {
                    // Record 010 is the third "_"-separated part of the coupon id. If the id has
                    // fewer parts, the indexing throws and the record is omitted.
                    string s1 = cupom.IdentificacaoCupom.Split('_')[2];
                    arqCupomFIN.Append(Formata("010", 3) + Separador() + s1 + Environment.NewLine);
                }
                catch { };

                //Data e Hora da venda
                arqCupomFIN.Append(Formata("011", 3) + Separador() + Formata(cupom.DataHoraEmissao) + Environment.NewLine);

                //obs dos orçamentos
                foreach (orcamento orc in LOrcs)
                {
                    // One record 006 per quote, with its observation cut to 100 characters.
                    arqCupomFIN.Append(Formata("006", 3) + Separador() + Formata(orc.Obs, 100) + Environment.NewLine);
                }

                //Chave de acesso do cupom
                arqCupomFIN.Append(Formata("014", 3) + Separador() + Formata(cupom.ChaveDeAcesso, 47) + Environment.NewLine);

                // Encoding.Default is the system ANSI code page on .NET Framework, the same
                // encoding used when reading. The export and the log get identical content.
                File.WriteAllText(caminho_venda + ".FIN", arqCupomFIN.ToString(), Encoding.Default);
                File.WriteAllText(caminho_venda + ".ORC", arqCupomORC.ToString(), Encoding.Default);

                File.WriteAllText(DiretorioLog + cupom.IdentificacaoCupom + ".FIN", arqCupomFIN.ToString(), Encoding.Default);
                File.WriteAllText(DiretorioLog + cupom.IdentificacaoCupom + ".ORC", arqCupomORC.ToString(), Encoding.Default);
            }
            // The sold-quote list is cleared only after the export.
            ListarOrcamentosVendidos().Clear();
        }

        /// <summary>
        /// Starts from the already-sold ArquivoORC quotes. It then reloads any quote referenced by
        /// an item's &lt;ORC&gt; tag that is not yet in that list. Loading goes through
        /// CarregarOrcamento, so OrcamentoAtivo is replaced and message boxes may appear.
        /// </summary>
        private List<orcamento> restauraOrcamentosVendidos(dadosCupom cupom)
        {
            List<orcamento> orcsVendidos = ListarOrcamentosVendidos()
                .Where(O => O.tipoOrcamento == ParametrosSQL.Orcamento.TipoOrcamento.ArquivoORC).ToList();
            List<orcamento> ListaOrcamentos_ = null;
            foreach (itensCupom iOrc in cupom.ListaItens)
            {
                if (iOrc.Obs == null || !iOrc.Obs.Contains("<ORC>")) continue;
                string codOrc = Util.StrExtract(iOrc.Obs, "<ORC>", "</ORC>", 1, false, false);
                if (string.IsNullOrWhiteSpace(codOrc)) continue;
                // A quote already present is skipped, so several items from one quote load it only
                // once.
                if (orcsVendidos.Where(o => o.Codigo == codOrc).FirstOrDefault() != null)
                    continue;
                // The listing is reloaded at most once per call, and only when some item needs it.
                // That reload also starts the background archive and FIN threads.
                if (ListaOrcamentos_ == null)
                {
                    CarregarListaOrcamentos();
                    // The copy is taken under travaFIN, so it is not taken while a thread holding
                    // the lock is changing the list.
                    lock (travaFIN) ListaOrcamentos_ = ListaOrcamentos.ToList();
                }
                orcamento orcListaOrcamentos = ListaOrcamentos_.Where(o => o.Codigo == codOrc).FirstOrDefault();
                // Quotes no longer listed (archived, cancelled or expired) are not reloaded.
                if (orcListaOrcamentos == null)
                {
                    continue;
                }
                if (!CarregarOrcamento(codOrc))
                {
                    continue;
                }
                orcsVendidos.Add(OrcamentoAtivo);
            }
            return orcsVendidos;
        }

        /// <summary>
        /// Writes a .CAN file whose only record is 010 with the coupon number. For id "A_B_123" the
        /// line is "010",123 in delimited mode or 010123 in fixed mode. When the id has fewer than
        /// three parts, the file is empty.
        /// </summary>
        public override void VendaCancelada(dadosCupom cupom)
        {
            string s1 = cupom.IdentificacaoCupom;
            string f = DiretorioExportacao + s1;

            StringBuilder arqOrcamentoFIN = new StringBuilder();
            try
            {
                string numero = s1.Split('_')[2];
                arqOrcamentoFIN.Append(Formata("010", 3) + Separador() + numero + Environment.NewLine);
            }
            catch { };
            // The log copy is written even when no export directory is set.
            if (!string.IsNullOrWhiteSpace(DiretorioExportacao))
                File.WriteAllText(f + ".CAN", arqOrcamentoFIN.ToString(), Encoding.Default);
            File.WriteAllText(DiretorioLog + s1 + ".CAN", arqOrcamentoFIN.ToString(), Encoding.Default);
        }

        #endregion
        #region Ler Arquivo ORC

        /// <summary>
        /// Returns false after a message box when the import directory is unset or missing, or when
        /// a configured export directory is missing. Otherwise it appends trailing backslashes and
        /// re-reads the marker files. Because CarregarOrcamento and ListaArquivos call it too,
        /// changes to the markers take effect on the next load.
        /// </summary>
        private bool VerificaDiretorio()
        {
            if (DiretorioImportacao != "")
            {
                if (!Directory.Exists(DiretorioImportacao))
                {
                    MessageBox.Show("Diretório de importação inválido\n\n" + DiretorioImportacao, "Erro na configuração de Orçamento", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if (!DiretorioImportacao.EndsWith("\\")) DiretorioImportacao += "\\";

                NomeClienteExtendido = File.Exists(DiretorioImportacao + "NomeLongo.txt");
                Delimitado = File.Exists(DiretorioImportacao + "Delimitado.CFG");
                // The presence of NEO.TXT turns EditarOrcamento off.
                EditarOrcamento = !File.Exists(DiretorioImportacao + "NEO.TXT");
            }
            else
            {
                MessageBox.Show("Diretório de importação não configurado", "Erro na configuração de Orçamento", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (DiretorioExportacao != "")
            {
                if (!Directory.Exists(DiretorioExportacao))
                {
                    MessageBox.Show("Diretório de exportação inválido\n\n" + DiretorioExportacao, "Erro na configuração de Orçamento", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if (!DiretorioExportacao.EndsWith("\\")) DiretorioExportacao += "\\";
            }
            return true;
        }

        /// <summary>
        /// Splits the .orc files into two sets. A file is dead if a .can with the same base name
        /// exists or if it was last written more than DiasParaMorrer days ago. With 31 days, a file
        /// written 40 days ago is dead. Dead files go to a background thread for archiving. The
        /// live ones are returned, newest created first.
        /// </summary>
        private FileInfo[] ListaArquivos()
        {
            if (!VerificaDiretorio()) return new FileInfo[0];

            DirectoryInfo di = new DirectoryInfo(DiretorioImportacao);
            // Names are lowercased so matching a .can to its .orc ignores case.
            var listaCans = di.GetFiles("*.can").Select(p => p.Name.ToLower()).ToArray();
            var arquivosORC = di.GetFiles("*.orc");

            //MOVE PARA O ARQUIVO MORTO OS ARQUIVOS CANCELADOS OU MAIS ANTIGOS QUE O PRAZO CONFIGURADO
            System.Threading.Thread thQDeletaArq = new System.Threading.Thread(() => MoverParaArquivoMortoThread(
                arquivosORC.Where(e => (listaCans.Contains(e.Name.ToLower().Replace(".orc", ".can")) || DateTime.Now.AddDays(-DiasParaMorrer).Ticks > e.LastWriteTime.Ticks))
                        .OrderByDescending(p => p.CreationTime).ToArray()));
            thQDeletaArq.Start();

            return arquivosORC
                        .Where(e => !listaCans.Contains(e.Name.ToLower().Replace(".orc", ".can")) && DateTime.Now.AddDays(-DiasParaMorrer).Ticks <= e.LastWriteTime.Ticks)
                        .OrderByDescending(p => p.CreationTime).ToArray();
        }

        /// <summary>
        /// Recupera os dados do orçamento
        /// </summary>
        /// <param name="fi">FileInfo referente ao Arquivo ORC</param>
        /// <returns>Retorna UM orçamento referente a este arquivo</returns>
        private orcamento RecuperaOrcamento(FileInfo fi, bool Completo)
        {
            // The code is the lowercased file name without ".orc". All calls shown pass Completo
            // false, so only the code and date are set here.
            orcamento Orc = new orcamento(ParametrosSQL.Orcamento.TipoOrcamento.ArquivoORC)
            {
                Codigo = fi.Name.ToLower().Replace(".orc", ""),
                DataHora = fi.LastWriteTime
            };

            if (Completo)
            {
                RecuperaFIN(Orc, Completo);
            }
            return Orc;
        }

        /// <summary>
        /// Reads header data for every listed quote, then archives and removes those whose validity
        /// has passed. It iterates a copy, so removing items afterwards does not disturb the loop.
        /// </summary>
        public void RecuperaFIN(SortableBindingList<orcamento> orcs)
        {
            List<orcamento> orcsExcluir = new List<orcamento>();
            foreach (orcamento orc in orcs.ToList())
            {
                RecuperaFIN(orc, false);

                // A Validade of DateTime.MinValue means the FIN gave no expiry, and such quotes are
                // never archived here.
                if (orc.Validade != DateTime.MinValue)
                    if (orc.Validade.Ticks < DateTime.Now.Ticks)
                    {
                        orcsExcluir.Add(orc);
                    }
            }

            foreach (orcamento orc in orcsExcluir)
            {
                // MoverParaArquivoMorto handles its own errors, so the quote is removed from the
                // list even if its files were not moved.
                try
                {
                    MoverParaArquivoMorto(orc.Codigo);
                    orcs.Remove(orc);
                }
                catch (Exception) { }                
            }
        }

        /// <summary>
        /// Every call fills the client (002), discount (003) and validity (013). Completo also
        /// reads the lock owner, seller (001), returns (005), payments (004), observations (006)
        /// and wholesale flag (008). Single records use the first line starting with their code.
        /// Without a .fin file, nothing changes.
        /// </summary>
        public void RecuperaFIN(orcamento orc, bool Completo)
        {
            if (Completo)
            {
                orc.BloqueadoPor = "";
                string nomelock = DiretorioImportacao + orc.Codigo + ".lock";
                if (File.Exists(nomelock))
                {
                    string[] txtLock = File.ReadAllLines(nomelock, Encoding.Default);
                    if (txtLock.Count() > 0) orc.BloqueadoPor = txtLock[0].Trim();
                }
            }

            string nomeArq = DiretorioImportacao + orc.Codigo + ".fin";
            if (File.Exists(nomeArq))
            {
                string[] txtFin = File.ReadAllLines(nomeArq, Encoding.Default);

                // Only lines that split into exactly two fields are kept. Each is rejoined as code
                // plus body, giving the fixed-width text the offsets below expect.
                if (Delimitado)
                {
                    List<string[]> listaFin = new List<string[]>();
                    foreach (string linha in txtFin)
                    {
                        string[] linhaFin = SplitDelimitado(linha);
                        if (linhaFin.Length == 2)
                            listaFin.Add(linhaFin);
                    }

                    try
                    {
                        txtFin = listaFin.Select(l => l[0] + l[1]).ToArray();
                    }
                    catch (Exception) { return; }
                }

                int id_func = 0;
                if (Completo)
                {
                    string txtFunc = txtFin.FirstOrDefault(l => l.StartsWith("001"));
                    if (txtFunc != null)
                    {
                        // The seller code is at positions 3-4 and the name starts at 5. Padding to
                        // 60 keeps these Substring calls in range on short lines.
                        if (int.TryParse(txtFunc.PadRight(60).Substring(3, 2), out id_func))
                        {
                            string nomeFunc = txtFunc.PadRight(60).Substring(5).Trim();
                            if (nomeFunc.Length > 30) nomeFunc = nomeFunc.Substring(0, 30);
                            // Items get the seller only if registration returns a result.
                            // CarregarOrcamento calls this after filling the items, so they exist
                            // by then.
                            var cadVendedor = DAL.daoUtil.TrataErroSQL(() => DAL.daoRetaguarda.Funcionarios.CadastrarFuncionario(id_func, nomeFunc));
                            if (cadVendedor != null)
                                foreach (itensOrc i in orc.ListaItens) { i.Cod_Vendedor = id_func; }
                        }
                    }
                }

                string txtCli = txtFin.FirstOrDefault(l => l.StartsWith("002"));
                if (txtCli != null)
                {
                    int tam = NomeClienteExtendido ? 20 : 0;
                    // Padding to 9 lets a short line still yield a six-character code.
                    orc.Cliente.Codigo = txtCli.PadRight(9).Substring(3, 6);
                    try
                    {
                        // With the extended name, fields after the name sit 20 positions further
                        // right, so the address starts at 98 instead of 78. A line too short for a
                        // later field makes Substring throw, and the catch keeps the fields
                        // assigned before it.
                        txtCli = txtCli.PadRight(120, ' ');
                        orc.Cliente.Tipo = (txtCli.Substring(9, 1).ToUpper() == "J") ? "pj" : "pf";
                        orc.Cliente.CpfCnpj = txtCli.Substring(10, 18).Trim();
                        orc.Cliente.RgIe = txtCli.Substring(28, 20).Trim();
                        orc.Cliente.Nome = txtCli.Substring(48, 30 + tam).Trim();
                        // Names and addresses shorter than five characters are treated as empty.
                        if (orc.Cliente.Nome.Length < 5) orc.Cliente.Nome = "";
                        orc.Cliente.Endereco = txtCli.Substring(78 + tam, 40).Trim();
                        if (orc.Cliente.Endereco.Length < 5) orc.Cliente.Endereco = "";
                        orc.Cliente.Bairro = txtCli.Substring(118 + tam, 20).Trim();
                        orc.Cliente.Municipio = txtCli.Substring(138 + tam, 25).Trim();
                        orc.Cliente.UF = txtCli.Substring(163 + tam, 2).Trim();
                        orc.Cliente.CEP = txtCli.Substring(165 + tam, 9).Trim();
                        orc.Cliente.Telefone = txtCli.Substring(174 + tam, 20).Trim();
                    }
                    catch (Exception) { }
                }

                txtCli = txtFin.FirstOrDefault(l => l.StartsWith("003"));
                if (txtCli != null)
                {
                    try
                    {
                        // Only the discount is used. A comma decimal becomes a dot before the
                        // invariant parse, so "  12,50" gives 12.50.
                        string[] linhafin = SplitFixo(txtCli, new int[] { 3, 15, 16 });
                        orc.Desconto = decimal.Parse(linhafin[1].Replace(',', '.'), CultureInfo.InvariantCulture);
                    }
                    catch (Exception) { }
                }

                decimal valorTroca = 0;
                if (Completo)
                {
                    string[] linhasTrocas = txtFin.Where(l => l.StartsWith("005")).ToArray();
                    var arrayTrocas = linhasTrocas.Select(l => SplitFixo(l, new int[] { 3, 13, 38, 10, 13 })).ToArray();

                    foreach (string[] linha in arrayTrocas)
                    {
                        trocaOrc tOrc = new trocaOrc();
                        try
                        {
                            tOrc.CodBar = linha[1].Trim();
                            tOrc.Cod_Vendedor = id_func;
                            tOrc.Descricao = linha[2].Trim();
                            tOrc.Qtd = decimal.Parse(linha[3].Replace(',', '.'), CultureInfo.InvariantCulture);
                            tOrc.ValorUnitario = decimal.Parse(linha[4].Replace(',', '.'), CultureInfo.InvariantCulture);

                            // Returns with a zero subtotal are dropped. The continue inside try
                            // skips the Add.
                            if (tOrc.SubTotal == 0) continue;
                            valorTroca += tOrc.SubTotal;

                            // Returns go to OrcamentoAtivo. In the shown code the complete path is
                            // reached only from CarregarOrcamento, where orc is OrcamentoAtivo.
                            OrcamentoAtivo.ListaTrocas.Add(tOrc);
                        }
                        catch (Exception) { }
                    }
                }

                //BLOCO DO PAGAMENTO
                if (Completo)
                {
                    // Lines are padded to 48 and cut as code 3, payment code 2, description 16,
                    // amount 12, special flag 1 and the rest as the ID.
                    var arrayPagamentos = txtFin.Where(l => l.StartsWith("004")).Select(l => SplitFixo(l.PadRight(48, ' '), new int[] { 3, 2, 16, 12, 1, 20 })).ToArray();

                    foreach (string[] linha in arrayPagamentos)
                    {
                        pagOrc pg = new pagOrc();
                        try
                        {
                            // The payment is tagged with the quote code and ID in the same
                            // <ORC>/<ID> form that VendaFinalizada reads back.
                            pg.Obs = "<ORC>" + orc.Codigo + "</ORC>";
                            pg.Descricao = linha[2].Trim();
                            pg.ValorPago = decimal.Parse(linha[3].Replace(',', '.'), CultureInfo.InvariantCulture);
                            pg.Codigo = int.Parse(linha[1]);
                            pg.Especial = linha[4];
                            pg.Obs += "<ID>" + linha[5].Trim() + "</ID>";
                        }
                        catch (Exception) { }
                        // A line whose parse failed before setting an amount, or that has a zero
                        // amount, is skipped.
                        if (pg.ValorPago == 0) continue;

                        FormasPgto fpg = null;
                        var lfpg = DAL.daoFormasPgto.BuscaFormaPagamento();
                        // An active payment method is matched first by description, ignoring case,
                        // and then by code. Unknown methods are reported and skipped.
                        if (pg.Descricao != "") fpg = lfpg.Where(p => p.DescForma.ToUpper() == pg.Descricao.ToUpper() && !p.Inativa).FirstOrDefault();
                        if (fpg == null) fpg = lfpg.Where(p => p.CodForma == pg.Codigo && !p.Inativa).FirstOrDefault();

                        if (fpg == null)
                        {
                            MessageBox.Show("Forma de Pagamento: " + pg.Codigo.ToString("00") + "-" + pg.Descricao + " não cadastrada", "Erro na importação do Orçamento", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            continue;
                        }
                        pg.CodigoInterno = fpg.CodForma;
                        orc.ListaPagamento.Add(pg);
                    }
                }

                //BLOCO DAS OBSERVAÇÕES
                if (Completo)
                {
                    string[] linhasOBS = txtFin.Where(l => l.StartsWith("006")).ToArray();
                    foreach (string Obs in linhasOBS)
                    {
                        // The three-character code is dropped and each observation line ends with
                        // "\n".
                        orc.Obs += Obs.Substring(3) + "\n";
                    }
                }

                //BLOCO DO ATACADO
                if (Completo)
                {
                    string atacado = txtFin.FirstOrDefault(l => l.StartsWith("008"));
                    // Only a body of exactly "1" sets Atacado true; any other non-blank body sets
                    // it false.
                    if (!string.IsNullOrWhiteSpace(atacado)) orc.Atacado = atacado.Substring(3).Trim() == "1" ? true : false;
                }

                //BLOCO VALIDADE
                string validade = txtFin.FirstOrDefault(l => l.StartsWith("013"));
                if (!string.IsNullOrEmpty(validade))
                {
                    try
                    {
                        // Expects 14 digits, yyyyMMddHHmmss, right after the code. If parsing
                        // fails, the previous Validade is kept.
                        orc.Validade = DateTime.ParseExact(validade.Substring(3, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                    }
                    catch (Exception) { }
                }
                else
                {
                    // A quote whose FIN has no 013 record stays valid for two days from the time
                    // it is read.
                    orc.Validade = DateTime.Now.AddDays(2);
                }
            }
        }

        /// <summary>
        /// Runs on the thread started by ListaArquivos. It archives each dead quote, then deletes
        /// .LOCK files created two or more hours ago, so locks left by another machine expire.
        /// </summary>
        private void MoverParaArquivoMortoThread(FileInfo[] VencidosCancelados)
        {
            foreach(FileInfo f in VencidosCancelados)
            {
                MoverParaArquivoMorto(f.Name.ToUpper().Replace(".ORC", ""));
            }

            try
            {
                long duasHoras = DateTime.Now.AddHours(-2).Ticks;
                DirectoryInfo di = new DirectoryInfo(DiretorioImportacao);
                // Errors while sweeping locks are ignored so the thread ends quietly.
                List<FileInfo> fiLock = di.GetFiles("*.LOCK").Where(l => l.CreationTime.Ticks <= duasHoras).ToList();

                foreach (FileInfo f in fiLock)
                    File.Delete(f.FullName);

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Moves the .ORC, then any .FIN and .CAN with the same code, into the day's archive folder
        /// with an HHmmss_ prefix. For example, code 123 at 14:05:09 becomes 140509_123.ORC. If the
        /// .ORC move fails, the catch ends the method and the other files stay.
        /// </summary>
        public void MoverParaArquivoMorto(string CodigoORC)
        {
            try
            {
                string caminho = DiretorioImportacao + CodigoORC + ".ORC";
                string caminho_Morto = DiretorioArquivoMorto + DateTime.Now.ToString("HHmmss") + "_" + CodigoORC + ".ORC";

                File.Move(caminho, caminho_Morto);

                // The path is uppercased before the extension is swapped, so the replacement finds
                // ".ORC" whatever case the directory uses.
                caminho = caminho.ToUpper().Replace(".ORC", ".FIN");
                caminho_Morto = caminho_Morto.ToUpper().Replace(".ORC", ".FIN");
                if (File.Exists(caminho))
                    File.Move(caminho, caminho_Morto);

                caminho = caminho.ToUpper().Replace(".FIN", ".CAN");
                caminho_Morto = caminho_Morto.ToUpper().Replace(".FIN", ".CAN");
                if (File.Exists(caminho))
                    File.Move(caminho, caminho_Morto);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Rebuilds the list from file names only, so callers see entries before their FIN data
        /// arrives. The thread's lambda reads the listaOrcamentos field when it runs, so it works
        /// on whatever list the field holds at that moment.
        /// </summary>
        public override void CarregarListaOrcamentos()
        {

            listaOrcamentos = new SortableBindingList<orcamento>();

            FileInfo[] arquivos = ListaArquivos();

            foreach (FileInfo fi in arquivos)
            {
                orcamento orc = RecuperaOrcamento(fi, false);
                if (orc != null)
                {
                    listaOrcamentos.Add(orc);
                }
            }

            System.Threading.Thread thArquivosMorto = new System.Threading.Thread(() => { lock (travaFIN) RecuperaFIN(listaOrcamentos); });
            thArquivosMorto.Start();
        }

        /// <summary>
        /// Same as the overload without a date, but keeps only files last written on that date.
        /// </summary>
        public override void CarregarListaOrcamentos(DateTime dataOrcamento)
        {

            listaOrcamentos = new SortableBindingList<orcamento>();

            FileInfo[] arquivos = ListaArquivos();


            foreach (FileInfo fi in arquivos)
            {
                // Only files written on dataOrcamento are kept.
                if (fi.LastWriteTime.Date == dataOrcamento.Date)
                {
                    orcamento orc = RecuperaOrcamento(fi, false);
                    if (orc != null)
                    {
                        listaOrcamentos.Add(orc);
                    }
                }
            }

            System.Threading.Thread thArquivosMorto = new System.Threading.Thread(() => { lock (travaFIN) RecuperaFIN(listaOrcamentos); });
            thArquivosMorto.Start();
        }

        /// <summary>
        /// On success OrcamentoAtivo holds the parsed quote and true is returned. It is null if the
        /// directory check fails, and an empty quote if the file is missing or the quote has
        /// expired. Each line is split by the current format. A field that fails to parse stops
        /// filling that item, and later checks decide whether it is kept.
        /// </summary>
        public override bool CarregarOrcamento(string codigo)
        {
            OrcamentoAtivo = null;

            if (!VerificaDiretorio()) return false;

            if (!File.Exists(DiretorioImportacao + codigo + ".orc"))
            {
                MessageBox.Show("Orçamento não encontrado", "Erro na importação do arquivo ORC", MessageBoxButtons.OK, MessageBoxIcon.Error);
                OrcamentoAtivo = new orcamento(ParametrosSQL.Orcamento.TipoOrcamento.ArquivoORC);
                return false;
            }

            FileInfo fi = new FileInfo(DiretorioImportacao + codigo + ".orc");
            OrcamentoAtivo = new orcamento(ParametrosSQL.Orcamento.TipoOrcamento.ArquivoORC)
            {
                Codigo = fi.Name.ToLower().Replace(".orc", ""),
                DataHora = fi.LastWriteTime
            };

            string[] arq = File.ReadAllLines(DiretorioImportacao + codigo + ".orc", Encoding.Default);
            // The presence of ProducaoPropria.txt turns on the type reset applied to items below.
            bool cancelarTipo = File.Exists(DiretorioImportacao + "ProducaoPropria.txt");
            foreach (string linha in arq)
            {
                itensOrc item = new itensOrc();

                string[] arrItem = null;
                if (Delimitado)
                {
                    arrItem = SplitDelimitado(linha);
                }
                else
                {
                    arrItem = SplitFixo(linha, new int[] { 13, 9, 13, 9, 38, 2, 5, 5, 3, 6, 8, 1, 14, 20, 8, 2, 2, 5, 2, 5, 7 });
                }

                try
                {
                    item.CodBar = arrItem[0].Trim();
                    item.Qtd = decimal.Parse(arrItem[1].Replace(',', '.'), CultureInfo.InvariantCulture);
                    item.ValorUnitario = decimal.Parse(arrItem[2].Replace(',', '.'), CultureInfo.InvariantCulture);
                    item.Desconto = decimal.Parse(arrItem[3].Replace(',', '.'), CultureInfo.InvariantCulture);
                    item.Descricao = arrItem[4];
                    item.SiglaUnidade = arrItem[5];
                    item.Aliquota = arrItem[6].Replace(',', '.');
                    item.CstIcms = arrItem[8].Trim();                    
                    item.Tipo = arrItem[11].ToUpper();
                    if (arrItem[12].Trim() != "")
                    {
                        DateTime dt;
                        if (DateTime.TryParseExact(arrItem[12], "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out dt)) item.DataHora = dt;
                    }
                    item.CampoLivre = arrItem[13];
                    item.Ncm = arrItem[14];
                    item.NcmEx = arrItem[15];
                    item.CstPis = arrItem[16].Trim();
                    item.AliquotaPis = arrItem[17].Trim().Replace(',', '.');
                    item.CstCofins = arrItem[18].Trim();
                    item.AliquotaCofins = arrItem[19].Trim().Replace(',', '.');
                    item.Cest = arrItem[20].Trim();
                }
                catch (Exception) { }

                // Lines with a blank barcode, or one with characters other than letters, digits,
                // "-_./\" and space, are skipped silently. This also drops empty lines.
                if (string.IsNullOrWhiteSpace(item.CodBar) || !item.CodBar.All(c => (Char.IsLetterOrDigit(c) || "-_./\\ ".Contains(c)))) continue;

                if (ParametrosSQL.Gorjeta.CodigosGorjeta().Contains(item.CodBar))
                {
                    // Tip codes add their subtotal to Gorjeta instead of becoming items.
                    OrcamentoAtivo.Gorjeta = OrcamentoAtivo.Gorjeta.GetValueOrDefault() + item.SubTotal;
                }
                else if (item.Qtd <= 0)
                {
                    MessageBox.Show("Não é permitido quantidade menor ou igual a zero \n" + item.CodBar + " - " + item.Descricao, "Erro no arquivo de orçamento", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    continue;
                }
                else if (item.ValorUnitario <= 0)
                {
                    MessageBox.Show("Não é permitido Preço Unitário menor ou igual a zero \n" + item.CodBar + " - " + item.Descricao, "Erro no arquivo de orçamento", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    continue;
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(item.Descricao))
                    {
                        // A missing description is taken from the product register. A barcode not
                        // found there is reported and skipped.
                        M_Item itemMerc = DAL.daoMercadorias.BuscaCodigoSQL(item.CodBar, false);
                        if (itemMerc == null)
                        {
                            MessageBox.Show("Mercadoria não cadastrada: " + item.CodBar, "Erro no arquivo de orçamento", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            continue;
                        }
                        item.Descricao = itemMerc.Mercadoria.descricao;
                    }
                    // These tags are how VendaFinalizada and restauraOrcamentosVendidos later find
                    // the quote and free field behind a sold item.
                    item.Obs = "<ORC>" + codigo + "</ORC>";
                    if (!string.IsNullOrEmpty(item.CampoLivre)) item.Obs += "<ID>" + item.CampoLivre.Trim() + "</ID>";

                    if (item.CodBar != "" && item.Qtd != 0 && item.ValorUnitario != 0)
                    {
                        if (string.IsNullOrEmpty(item.SiglaUnidade)) item.SiglaUnidade = "UN";

                        // The test is a substring test, so "X" becomes "4" while "A", "7" or a
                        // blank type are kept. After this, "A" maps to "10" and "Z" to "99".
                        if (cancelarTipo) if (!"0123456789AZ".Contains(item.Tipo.Trim())) item.Tipo = "4";
                        if (item.Tipo == "A") item.Tipo = "10";
                        if (item.Tipo == "Z") item.Tipo = "99";
                        OrcamentoAtivo.ListaItens.Add(item);
                    }
                }

            }

            // Totals are recalculated before the FIN is read. RecuperaFIN then assigns the seller
            // to items and sets the discount and validity.
            OrcamentoAtivo.Recalcular();
            
            RecuperaFIN(OrcamentoAtivo, true);           

            // An expired quote is archived, reported and replaced by an empty quote.
            if (OrcamentoAtivo.Validade != DateTime.MinValue)
                if (OrcamentoAtivo.Validade.Ticks < DateTime.Now.Ticks)
                {
                    MoverParaArquivoMorto(codigo);
                    Message_Box.Error("Orçamento " + codigo + " com prazo vencido. Campo 013", "Importação do arquivo ORC", true);
                    OrcamentoAtivo = new orcamento(ParametrosSQL.Orcamento.TipoOrcamento.ArquivoORC);
                    return false;
                }

            return true;
        }

        /// <summary>
        /// Força a criação de Bloqueio de Orçamento e retorna se o arquivo está disponível PARA abertura de ORC
        /// </summary>
        public override bool BloquearOrcamento(orcamento orcamento, bool force)
        {
            // The lock file holds "MACHINE | user". Without force, a lock owned by a different
            // identity (compared trimmed and ignoring case) returns false and leaves the owner in
            // BloqueadoPor. An own or empty lock is rewritten. With force, the lock is always
            // overwritten. Errors are logged and return false.
            try
            {
                string user = Environment.MachineName + " | " + Environment.UserName;
                orcamento.BloqueadoPor = "";
                string nomelock = DiretorioImportacao + orcamento.Codigo + ".lock";
                if (!force && File.Exists(nomelock))
                {
                    string[] txtLock = File.ReadAllLines(nomelock, Encoding.Default);
                    if (txtLock.Count() > 0) orcamento.BloqueadoPor = txtLock[0].Trim();

                    if (!string.IsNullOrWhiteSpace(orcamento.BloqueadoPor) && orcamento.BloqueadoPor.ToUpper().Trim() != user.ToUpper().Trim())
                    {
                        return false;
                    }
                }

                File.WriteAllText(nomelock, user, Encoding.Default);

                return true;
            }
            catch (Exception ex)
            {
                Login.Log(ex.ToString(), "ArquivoORC.BloquearOrcamento");
                return false;
            }
        }

        public override bool DesbloquearOrcamento(orcamento orcamento)
        {

            // Deletes the lock only when its first line matches the current identity or the file
            // is empty. A missing lock counts as unlocked and returns true. Another owner's lock
            // returns false. Errors are logged and return false.
            try
            {
                string user = Environment.MachineName + " | " + Environment.UserName;
                string nomelock = DiretorioImportacao + orcamento.Codigo + ".lock";
                if (File.Exists(nomelock))
                {
                    string[] txtLock = File.ReadAllLines(nomelock, Encoding.Default);
                    if (txtLock.Count() > 0) if (user.ToUpper().Trim() != txtLock[0].ToUpper().Trim()) return false;

                    File.Delete(nomelock);
                    return true;
                }

                return true;
            }
            catch (Exception ex)
            {
                Login.Log(ex.ToString(), "ArquivoORC.DesbloquearOrcamento");
                return false;
            }
        }
        #endregion
        #region Funções Auxiliares

        /// <summary>
        /// Cuts consecutive fields of the given widths. The last field is shortened to what
        /// remains, and fields starting past the end are omitted, so "ABCDEFG" with {3,2,5} gives
        /// "ABC", "DE", "FG". The result can be shorter than the layout, which is why callers wrap
        /// their indexing in try blocks.
        /// </summary>
        public string[] SplitFixo(string linha, int[] layout)
        {
            List<string> r = new List<string>();
            int inicio = 0;
            foreach (int tamcampo in layout)
            {
                int fim = tamcampo;
                if (inicio < linha.Length)
                {
                    if (inicio + fim >= linha.Length) fim = linha.Length - inicio;
                    string campo = linha.Substring(inicio, fim);
                    r.Add(campo);
                    inicio += fim;
                }
            }
            return r.ToArray();
        }

        /// <summary>
        /// Commas outside double quotes separate fields. A quote flips the in-text state and stays
        /// in the field until leading and trailing quotes are trimmed. So "A,B",12,"x" gives A,B
        /// then 12 then x, and a trailing comma yields an empty last field.
        /// </summary>
        public string[] SplitDelimitado(string linha)
        {
            List<string> r = new List<string>();
            StringBuilder strCampo = new StringBuilder();
            bool InText = false;
            for (int i = 0; i < linha.Length; i++)
            {
                if (!InText && linha.Substring(i, 1) == ",")
                {
                    r.Add(strCampo.ToString().TrimEnd('"').TrimStart('"'));
                    strCampo = new StringBuilder();
                }
                else
                {
                    if (linha.Substring(i, 1) == "\"") InText = !InText;
                    strCampo.Append(linha.Substring(i, 1));
                }
            }
            r.Add(strCampo.ToString().TrimEnd('"').TrimStart('"'));
            return r.ToArray();
        }

        /// <summary>
        /// Null becomes empty, trailing spaces are trimmed and the text is cut to the width. It is
        /// then quoted (delimited) or right-padded, so ("abc", 5) gives "abc" in quotes or "abc  ".
        /// </summary>
        public string Formata(string texto, int tamanho)
        {
            if (texto == null) texto = "";
            texto = texto.TrimEnd();

            if (texto.Length > tamanho) texto = texto.Substring(0, tamanho);

            //Define parametro Delimitado
            string txt;
            if (Delimitado)
                txt = "\"" + texto + "\"";
            else
                txt = texto.PadRight(tamanho);
            return txt;
        }

        /// <summary>
        /// Null counts as zero. The mask gives exactly casasDecimais digits with a dot, for example
        /// "0.000". Fixed mode pads left and cuts to the width, keeping the leftmost characters, so
        /// 1234567.891 at (9,3) becomes "1234567.8".
        /// </summary>
        public string Formata(decimal? valor, int tamanho, int casasDecimais)
        {
            string txt;
            decimal dvalor = valor ?? 0;
            string mask = "0";
            if (casasDecimais > 0) mask += "." + new String('0', casasDecimais);
            if (Delimitado)
            {
                txt = dvalor.ToString(mask, CultureInfo.InvariantCulture);
            }
            else
            {
                txt = dvalor.ToString(mask, CultureInfo.InvariantCulture).PadLeft(tamanho).Substring(0, tamanho);
            }
            return txt;
        }

        /// <summary>
        /// Always 14 digits, yyyyMMddHHmmss, quoted only in delimited mode.
        /// </summary>
        public string Formata(DateTime data)
        {
            string txt;
            if (Delimitado)
            {
                txt = "\"" + data.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + "\"";
            }
            else
            {
                txt = data.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
            return txt;
        }

        /// <summary>
        /// A comma in delimited mode; nothing in fixed mode, where field widths alone separate
        /// values.
        /// </summary>
        public string Separador()
        {
            if (Delimitado) return ","; else return "";
        }

        #endregion
    }
}
