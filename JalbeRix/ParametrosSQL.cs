/*
 * Keeps typed application settings as name/value text rows in the Parametros table. Each
 * ParametroSQL<T> pairs a dotted key, such as Gorjeta.Codigos, with a default. Reading Valor opens
 * a fresh context, looks the row up by key and converts its text to T. Writing converts the value
 * to text and at once inserts or updates the row. Nothing is cached, so every access is a database
 * round trip and sees the latest stored value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace JalbeRix
{
    /// <summary>
    /// Settings stored in the database's Parametros table; one never stored reads its default.
    /// </summary>
    public static class ParametrosSQL
    {
        public static class PlataformaDoContador
        {
            public static readonly ParametroSQL<string> EndPointUrl = new ParametroSQL<string>("PlataformaDoContador.EndPointUrl", "");
            /// <summary>
            /// Before any sync it reads 1900-01-01, a date the window's picker accepts.
            /// </summary>
            public static readonly ParametroSQL<DateTime> UltimaSinc = new ParametroSQL<DateTime>("PlataformaDoContador.UltimaSinc", new DateTime(1900, 1, 1));
        }

        public static class Orcamento
        {
            public enum TipoOrcamento
            {
                ArquivoORC
            }

            public static readonly ParametroSQL<string> DiretorioImportacao = new ParametroSQL<string>("Orcamento.DiretorioImportacao", "");
            public static readonly ParametroSQL<string> DiretorioExportacao = new ParametroSQL<string>("Orcamento.DiretorioExportacao", "");
            public static readonly ParametroSQL<int> DaysToDead = new ParametroSQL<int>("Orcamento.DaysToDead", 31);
        }

        public static class Gorjeta
        {
            /// <summary>
            /// Tip product codes separated by ";".
            /// </summary>
            public static readonly ParametroSQL<string> Codigos = new ParametroSQL<string>("Gorjeta.Codigos", "");

            public static List<string> CodigosGorjeta()
            {
                // Example: a stored value of " 10; ;20;" yields "10" and "20", because empty and
                // blank pieces are dropped. The empty default yields an empty list.
                return Codigos.Valor.Split(';').Select(c => c.Trim()).Where(c => c != "").ToList();
            }
        }

        public static class Catraca
        {
            public static class AcessoSolucoes
            {
                /// <summary>
                /// Blank means no turnstile.
                /// </summary>
                public static readonly ParametroSQL<string> Diretorio = new ParametroSQL<string>("Catraca.AcessoSolucoes.Diretorio", "");
                public static readonly ParametroSQL<int> Tamanho = new ParametroSQL<int>("Catraca.AcessoSolucoes.Tamanho", 3);
            }
        }
    }

    /// <summary>
    /// One setting, read and written in the database on every use of Valor.
    /// </summary>
    public class ParametroSQL<T>
    {
        /// <summary>
        /// Used as the primary key of the Parametros row, so two settings built with the same name
        /// share one row.
        /// </summary>
        private readonly string nome;
        private readonly T padrao;

        public ParametroSQL(string nome, T padrao)
        {
            this.nome = nome;
            this.padrao = padrao;
        }

        public T Valor
        {
            get
            {
                using (var db = new Entities(WelroRelSQL.StringConnection()))
                {
                    var p = db.Parametros.Find(nome);
                    // A missing row returns the default without writing it, so the table only
                    // holds settings that have been set.
                    if (p == null)
                        return padrao;
                    // Conversion uses the invariant culture, matching the setter: a row holding
                    // "14" reads back as the int 14, while text that does not parse as T throws.
                    return (T)Convert.ChangeType(p.Valor, typeof(T), CultureInfo.InvariantCulture);
                }
            }
            set
            {
                using (var db = new Entities(WelroRelSQL.StringConnection()))
                {
                    var p = db.Parametros.Find(nome);
                    if (p == null)
                    {
                        // The first write of a setting inserts its row; later writes update that
                        // same row.
                        p = new Parametro { Nome = nome };
                        db.Parametros.Add(p);
                    }
                    // Written with the invariant culture so numbers and dates read back the same
                    // on a machine with other regional formats.
                    p.Valor = Convert.ToString(value, CultureInfo.InvariantCulture);
                    db.SaveChanges();
                }
            }
        }
    }
}
