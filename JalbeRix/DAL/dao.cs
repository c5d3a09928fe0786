using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace JalbeRix.DAL
{
    public static class daoUtil
    {
        /// <summary>
        /// Runs the call; a database error is logged and gives default (null).
        /// </summary>
        public static T TrataErroSQL<T>(Func<T> chamada)
        {
            try
            {
                return chamada();
            }
            catch (Exception ex) when (ex is DbException || ex is DbUpdateException)
            {
                NtClass.Login.Log(ex.ToString(), "daoUtil.TrataErroSQL");
                return default(T);
            }
        }
    }

    public static class daoVendas
    {
        /// <summary>
        /// The sale's NF-e document (XML), null when the sale has none.
        /// </summary>
        public static string BuscarNFe(int id)
        {
            using (var db = new Entities(WelroRelSQL.StringConnection()))
            {
                return db.Vendas.Where(v => v.id_Venda == id).Select(v => v.XmlNFe).FirstOrDefault();
            }
        }
    }

    public static class daoMercadorias
    {
        /// <summary>
        /// The product with this barcode; null when it isn't registered, or is inactive and
        /// incluirInativas is false.
        /// </summary>
        public static M_Item BuscaCodigoSQL(string codBar, bool incluirInativas)
        {
            using (var db = new Entities(WelroRelSQL.StringConnection()))
            {
                var mercadoria = db.Mercadorias.Where(m => m.CodBar == codBar && (incluirInativas || !m.Inativa)).FirstOrDefault();
                return mercadoria == null ? null : new M_Item { Mercadoria = mercadoria };
            }
        }
    }

    public static class daoFormasPgto
    {
        public static List<FormasPgto> BuscaFormaPagamento()
        {
            using (var db = new Entities(WelroRelSQL.StringConnection()))
            {
                return db.FormasPgto.ToList();
            }
        }
    }

    public static class daoRetaguarda
    {
        public enum CodigoSequencial_Modelo
        {
            SeqCatraca
        }

        /// <summary>
        /// The next number of the named sequence, one higher on every call.
        /// </summary>
        public static Sequencia CodigoSequencial(CodigoSequencial_Modelo modelo)
        {
            using (var db = new Entities(WelroRelSQL.StringConnection()))
            {
                return db.Sequencias.FromSqlRaw(
                    "INSERT INTO \"Sequencias\" (\"Nome\", \"Codigo\") VALUES ({0}, 1) " +
                    "ON CONFLICT (\"Nome\") DO UPDATE SET \"Codigo\" = \"Sequencias\".\"Codigo\" + 1 RETURNING *",
                    modelo.ToString()).AsEnumerable().First();
            }
        }

        public static class Funcionarios
        {
            /// <summary>
            /// Registers the vendor, or updates its name, and returns its record.
            /// </summary>
            public static Funcionario CadastrarFuncionario(int id, string nome)
            {
                using (var db = new Entities(WelroRelSQL.StringConnection()))
                {
                    var funcionario = db.Funcionarios.Find(id);
                    if (funcionario == null)
                    {
                        funcionario = new Funcionario { Codigo = id };
                        db.Funcionarios.Add(funcionario);
                    }
                    funcionario.Nome = nome;
                    db.SaveChanges();
                    return funcionario;
                }
            }
        }
    }
}
