/*
 * Drives a turnstile by writing XML data-packet files into a folder taken from the settings:
 * Bloquear tags comandas with event "C", Liberar with "L". Each call checks the settings on the
 * caller's thread, so a missing folder or an invalid code length throws to the caller. The file is
 * then built and written on a new thread, where failures are logged and shown in an error box.
 * Only codes whose trimmed length equals the configured size become rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace JalbeRix.Orcamento.Catraca
{
    public class AcessoSolucoes : iCatraca
    {
        /// <summary>
        /// Folder and code length are fields that VerificarConfiguracoes sets and the worker
        /// threads read, so a later call can change them while an earlier thread is still running.
        /// </summary>
        private string diretorio;
        /// <summary>
        /// The initial 3 is replaced by the setting on every call that passes the checks.
        /// </summary>
        private int tamanho = 3;

        public void Bloquear(List<string> comandas)
        {
            // An empty list returns before any setting is read.
            if (comandas.Count == 0)
                return;

            if (!VerificarConfiguracoes())
                return;

            // The thread is started and never joined, so Bloquear returns before the file exists.
            var threadApplication = new Thread(() => threadGerarXml(comandas, "C"));
            threadApplication.Start();
        }

        public void Liberar(List<string> comandas)
        {
            if (comandas.Count == 0)
                return;

            if (!VerificarConfiguracoes())
                return;

            var threadApplication = new Thread(() => threadGerarXml(comandas, "L"));
            threadApplication.Start();
        }

        #region Threads
        public void threadGerarXml(List<string> comandas, string evento)
        {
            try
            {
                var sb = CabecalhoXml();
                var quantidade = 0;
                foreach (var c in comandas)
                {
                    // With a size of 3, " 07 " trims to "07" and is skipped, while " 123" trims to
                    // "123" and becomes a row.
                    if (c.Trim().Length != tamanho)
                        continue;

                    sb.AppendLine("<ROW RowState=\"4\" ID_COMANDA=\"" + c.Trim() + "\" EVENTO=\"" + evento + "\" />");
                    quantidade++;
                }
                if (quantidade == 0) // se não houver ID_COMANDA o sistema da catraca fica parado
                    return;

                GravarXml(sb);
            }
            catch (Exception ex)
            {
                // Errors from writing the file and from reading the sequence land here, off the
                // caller's thread.
                NtClass.Login.Log(ex.ToString(), "AcessoSolucoes.threadGerarXml evento:" + evento);
                ntClass.Forms.Message_Box.Error("Falha no acionamento da catraca", "Erro", false);
            }
        }
        #endregion

        #region Validações/Configurações
        private bool VerificarConfiguracoes()
        {
            // Reads the folder on every call, so a changed setting takes effect without restart; a
            // blank folder means the turnstile is off. The field is set once, complete, since an
            // earlier call's thread may be reading it.
            var pasta = ParametrosSQL.Catraca.AcessoSolucoes.Diretorio.Valor.Trim();
            if (string.IsNullOrWhiteSpace(pasta))
                return false;

            if (!pasta.EndsWith("\\"))
                pasta += "\\";
            diretorio = pasta;

            if (!Directory.Exists(diretorio))
                throw new DirectoryNotFoundException($"Diretório da Catraca: {diretorio}\nnão encontrado");

            tamanho = ParametrosSQL.Catraca.AcessoSolucoes.Tamanho.Valor;
            // The accepted range is 2 to 13 inclusive; both checks throw rather than return false.
            if (tamanho < 2 || tamanho > 13)
                throw new Exception("Tamanho do código da comanda inválido para a catraca");

            return true;
        }
        #endregion

        #region Outros Métodos
        private StringBuilder CabecalhoXml()
        {
            var sb = new StringBuilder();
            sb.AppendLine("<?xml version=\"1.0\" standalone=\"yes\" ?>");
            sb.AppendLine("<DATAPACKET Version=\"2.0\">");
            sb.AppendLine("<METADATA>");
            sb.AppendLine("<FIELDS>");
            // The metadata declares the same two attributes that each row fills, with EVENTO one
            // character wide to fit "C" or "L".
            sb.AppendLine("<FIELD attrname=\"ID_COMANDA\" fieldtype=\"string\" WIDTH=\"20\"/>");
            sb.AppendLine("<FIELD attrname=\"EVENTO\" fieldtype=\"string\" WIDTH=\"1\" />");
            sb.AppendLine("</FIELDS>");
            sb.AppendLine("<PARAMS />");
            sb.AppendLine("</METADATA>");
            sb.AppendLine("<ROWDATA>");
            return sb;
        }

        private void GravarXml(StringBuilder xml)
        {
            // The closing tags are appended only here, so a header from CabecalhoXml becomes a
            // complete document only after passing through GravarXml.
            xml.AppendLine("</ROWDATA>");
            xml.AppendLine("</DATAPACKET>");

            // The sequence is padded to nine digits and the first four are dropped: 123 gives
            // "000000123", then "00123.xml". A ten-digit value such as 1234567890 keeps its last
            // six digits, giving "567890.xml".
            var numero = DAL.daoRetaguarda.CodigoSequencial(DAL.daoRetaguarda.CodigoSequencial_Modelo.SeqCatraca).Codigo.ToString("000000000").Substring(4) + ".xml";
            // WriteAllText replaces any file with the same name in that folder.
            File.WriteAllText(diretorio + numero, xml.ToString(), Encoding.GetEncoding("ISO-8859-1"));
        }
        #endregion
    }
}
