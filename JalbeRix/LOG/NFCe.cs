/*
 * Appends lists of error messages for an NFC-e document to a per-document text log, and reads that
 * log back. Both Salvar overloads and Recuperar build the path through Log_FileName, so a log is
 * found again only with the same emission month, series and number. The id-based overload first
 * loads the sale and takes its note date, series and number, using the current time when the date
 * is null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace JalbeRix.LOG
{
    public static class NFCe
    {
        /// <summary>
        /// Salvar arquivo Log
        /// </summary>
        public static void Salvar(DateTime dataEmissao, string serieDocumento, int numeroDocumento, List<string> mensagensErro)
        {
            // Getting the name also creates the month folder, even when nothing ends up being
            // written.
            var filename = Log_FileName(dataEmissao, serieDocumento, numeroDocumento);

            var erros = new StringBuilder();
            foreach (var msg in mensagensErro)
            {
                erros.AppendLine(msg);
            }

            // Only an empty list skips writing; an empty message still adds a line break, so a
            // list of blank strings writes a block.
            if (!string.IsNullOrEmpty(erros.ToString()))
            {
                // The separator marks where one call's block ends, since every call appends to the
                // same file.
                erros.AppendLine("---");
                // FileShare.None makes a second open of the same log fail with an IOException
                // while this one is writing.
                using (var f = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None))
                {
                    using (var w = new StreamWriter(f))
                    {
                        // OpenOrCreate keeps existing content at position zero; moving to the end
                        // appends instead of overwriting earlier blocks.
                        f.Position = f.Length;
                        w.WriteLine(erros.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Salvar arquivo log
        /// </summary>
        public static void Salvar(int id, List<string> mensagensErro)
        {
            DAL.daoVendas.BuscarNFe(id);
            using (var db = new Entities(WelroRelSQL.StringConnection()))
            {
                // When no sale has this id, nothing is written.
                var venda = db.Vendas.Where(v => v.id_Venda == id).FirstOrDefault();
                if (venda != null)
                {
                    // With a null note date the month folder comes from the current time, so
                    // Recuperar must then be given a date in that same month.
                    Salvar(venda.dt_nota ?? DateTime.Now, venda.Serie, venda.Numero, mensagensErro);
                }
            }
        }

        public static string Recuperar(DateTime dataEmissao, string serieDocumento, int numeroDocumento)
        {
            var filename = Log_FileName(dataEmissao, serieDocumento, numeroDocumento);
            if (File.Exists(filename))
                return File.ReadAllText(filename);

            // A missing log gives an empty string, not null.
            return string.Empty;
        }


        private static string Log_FileName(DateTime dataEmissao, string serieDocumento, int numeroDocumento)
        {
            var path = Path.Combine(NtClass.ProtNt.DiretorioLogs, "Log_NFCe", dataEmissao.ToString("yyyyMM"));
            if (!path.EndsWith(@"\"))
                path += @"\";

            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            // Series "1" and number 42 give "NFCe_1_42.txt"; the number is not padded.
            return path + "NFCe_" + serieDocumento + "_" + numeroDocumento.ToString() + ".txt";
        }
    }
}
