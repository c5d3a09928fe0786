using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace JalbeRix.PlataformaDoContador
{
    /// <summary>
    /// Sends the shop's fiscal documents to the Plataforma do Contador: the sales' NF-e from the
    /// database and the XML files under the source folders, one HTTP POST each.
    /// </summary>
    public class PDC : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public List<string> pastasOrigem = new List<string>();
        public Estatistica estatistica = new Estatistica();
        /// <summary>
        /// The platform's address: the database's when it answers, else the one kept in the cfg file.
        /// </summary>
        public string EndPointUrl = "";
        /// <summary>
        /// Set by Sincronizar_SQL: the Sincronizar_Arquivos after it adds to its statistics.
        /// </summary>
        private bool somarArquivos;

        private static string ArquivoCfg { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlataformaDoContador.cfg"); } }
        /// <summary>
        /// The files already sent, one path a line.
        /// </summary>
        private static string ArquivoEnviados { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlataformaDoContador.enviados"); } }

        #region Configuração
        /// <summary>
        /// The cfg file holds a "URL=" line, then one source folder a line; no file reads as no folders.
        /// </summary>
        public void LerArquivoCfg()
        {
            pastasOrigem = new List<string>();
            if (!File.Exists(ArquivoCfg))
                return;

            foreach (var linha in File.ReadAllLines(ArquivoCfg))
            {
                if (linha.StartsWith("URL="))
                    EndPointUrl = linha.Substring(4);
                else if (!string.IsNullOrWhiteSpace(linha))
                    pastasOrigem.Add(linha);
            }
        }

        public void SalvarArquivoCfg()
        {
            File.WriteAllLines(ArquivoCfg, new[] { "URL=" + EndPointUrl }.Concat(pastasOrigem));
        }
        #endregion

        #region Sincronização
        /// <summary>
        /// Sends the NF-e of each sale dated from inicio to the end of fim; without reenviar, the
        /// sales already sent are skipped.
        /// </summary>
        public void Sincronizar_SQL(DateTime inicio, DateTime fim, bool reenviar, bool gravarUltimaSinc)
        {
            Iniciar(false);
            somarArquivos = true;
            try
            {
                var horaSinc = DateTime.Now;
                EndPointUrl = ParametrosSQL.PlataformaDoContador.EndPointUrl.Valor;
                SalvarArquivoCfg();

                using (var db = new Entities(WelroRelSQL.StringConnection()))
                {
                    var ate = fim.Date.AddDays(1);
                    var vendas = db.Vendas.Where(v => v.dt_nota >= inicio.Date && v.dt_nota < ate && (reenviar || !v.EnviadoPDC))
                        .OrderBy(v => v.id_Venda).ToList();
                    estatistica.TotalArquivos = vendas.Count;
                    Notificar();

                    foreach (var venda in vendas)
                    {
                        if (Enviar("Venda " + venda.id_Venda, () => Encoding.UTF8.GetBytes(venda.XmlNFe)))
                        {
                            venda.EnviadoPDC = true;
                            db.SaveChanges();
                        }
                    }
                }

                if (gravarUltimaSinc)
                    ParametrosSQL.PlataformaDoContador.UltimaSinc.Valor = horaSinc;
            }
            finally
            {
                Finalizar();
            }
        }

        /// <summary>
        /// Sends each *.xml under the source folders; files last written in the current month only
        /// with mesAtual, and without reenviar, the files already sent are skipped. Right after a
        /// Sincronizar_SQL it adds to that sync's statistics, else it starts them afresh.
        /// </summary>
        public void Sincronizar_Arquivos(bool reenviar, bool mesAtual)
        {
            Iniciar(somarArquivos);
            somarArquivos = false;
            try
            {
                var enviados = new HashSet<string>(File.Exists(ArquivoEnviados) ? File.ReadAllLines(ArquivoEnviados) : new string[0]);
                var inicioMes = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                var arquivos = new List<string>();
                foreach (var pasta in pastasOrigem)
                {
                    if (!Directory.Exists(pasta))
                    {
                        RegistrarErro(pasta, "Pasta não encontrada");
                        continue;
                    }
                    arquivos.AddRange(Directory.GetFiles(pasta, "*.xml", SearchOption.AllDirectories)
                        .Where(a => (mesAtual || File.GetLastWriteTime(a) < inicioMes) && (reenviar || !enviados.Contains(a))));
                }
                estatistica.TotalArquivos += arquivos.Count;
                Notificar();

                foreach (var arquivo in arquivos)
                {
                    if (Enviar(arquivo, () => File.ReadAllBytes(arquivo)) && enviados.Add(arquivo))
                        File.AppendAllLines(ArquivoEnviados, new[] { arquivo });
                }
            }
            finally
            {
                Finalizar();
            }
        }

        /// <summary>
        /// Posts one document; a 2xx answer counts it processed, anything else an error with the
        /// server's text.
        /// </summary>
        private bool Enviar(string documento, Func<byte[]> conteudo)
        {
            try
            {
                using (var cliente = new WebClient())
                {
                    cliente.Headers[HttpRequestHeader.ContentType] = "application/xml";
                    cliente.UploadData(EndPointUrl, conteudo());
                }
                estatistica.TotalProcessados++;
                Notificar();
                return true;
            }
            catch (Exception ex)
            {
                var resposta = (ex as WebException)?.Response;
                if (resposta == null)
                {
                    RegistrarErro(documento, ex.Message);
                    return false;
                }
                using (var leitor = new StreamReader(resposta.GetResponseStream()))
                {
                    RegistrarErro(documento, leitor.ReadToEnd());
                }
                return false;
            }
        }

        private void RegistrarErro(string documento, string mensagem)
        {
            estatistica.TotalErros++;
            estatistica.Erros += (estatistica.Erros == "" ? "" : "\n") + documento + ": " + mensagem;
            Notificar();
        }

        private void Iniciar(bool somar)
        {
            if (!somar)
                estatistica = new Estatistica();
            estatistica.Sincronizando = true;
            Notificar();
        }

        private void Finalizar()
        {
            estatistica.Sincronizando = false;
            Notificar();
        }

        private void Notificar()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(estatistica)));
        }
        #endregion
    }

    /// <summary>
    /// The counts of the sync under way, or of the last one.
    /// </summary>
    public class Estatistica
    {
        public int TotalArquivos { get; set; }
        public int TotalProcessados { get; set; }
        public int TotalErros { get; set; }
        /// <summary>
        /// One line per failed document, "\n" between them.
        /// </summary>
        public string Erros { get; set; } = "";
        public bool Sincronizando { get; set; }
    }
}
