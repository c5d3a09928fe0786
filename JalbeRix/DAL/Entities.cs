/*
 * Maps the shop's PostgreSQL tables to Entity Framework Core entity classes and supplies the
 * connection string they are opened with. Each Entities instance keeps the connection string it
 * was built with and hands it to Npgsql in OnConfiguring. Callers therefore create a short-lived
 * context for each operation, as ParametroSQL does with WelroRelSQL.StringConnection(). Venda,
 * Parametro, Mercadoria, FormasPgto, Funcionario and Sequencia each back one DbSet, while M_Item
 * only holds a Mercadoria and has no table of its own.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JalbeRix
{
    /// <summary>
    /// The shop's database; the tables are in sql/schema.sql.
    /// </summary>
    public class Entities : DbContext
    {
        /// <summary>
        /// Kept per instance because OnConfiguring runs later, when the context is first used, not
        /// in the constructor.
        /// </summary>
        private readonly string stringConnection;

        public Entities(string stringConnection)
        {
            this.stringConnection = stringConnection;
        }

        public DbSet<Venda> Vendas { get; set; }
        public DbSet<Parametro> Parametros { get; set; }
        public DbSet<Mercadoria> Mercadorias { get; set; }
        public DbSet<FormasPgto> FormasPgto { get; set; }
        public DbSet<Funcionario> Funcionarios { get; set; }
        public DbSet<Sequencia> Sequencias { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // No other options are set, so every context uses the provider's defaults plus
            // whatever the connection string carries.
            optionsBuilder.UseNpgsql(stringConnection);
        }
    }

    public static class WelroRelSQL
    {
        /// <summary>
        /// The setting WELROREL_SQL, else the database on this machine.
        /// </summary>
        public static string StringConnection()
        {
            // Only an unset variable falls back to the local default; a variable that is set is
            // returned as it is.
            return Environment.GetEnvironmentVariable("WELROREL_SQL")
                ?? "Host=127.0.0.1;Database=welrorel;Username=welrorel;Password=welrorel;Timeout=5";
        }
    }

    public class Venda
    {
        /// <summary>
        /// Under EF Core's conventions, an int key with no DatabaseGenerated attribute is generated
        /// by the database, so the id is known only after SaveChanges.
        /// </summary>
        [Key]
        public int id_Venda { get; set; }
        public DateTime? dt_nota { get; set; }
        public string Serie { get; set; }
        public int Numero { get; set; }
        /// <summary>
        /// The sale's NF-e document.
        /// </summary>
        public string XmlNFe { get; set; }
        /// <summary>
        /// Set once the document reached the Plataforma do Contador.
        /// </summary>
        public bool EnviadoPDC { get; set; }
    }

    public class Parametro
    {
        [Key]
        public string Nome { get; set; }
        public string Valor { get; set; }
    }

    public class Mercadoria
    {
        [Key]
        public string CodBar { get; set; }
        public string descricao { get; set; }
        public bool Inativa { get; set; }
    }

    public class M_Item
    {
        public Mercadoria Mercadoria { get; set; }
    }

    public class FormasPgto
    {
        /// <summary>
        /// With DatabaseGenerated None the caller must supply the code, and saving two rows with
        /// the same code fails on the key.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int CodForma { get; set; }
        public string DescForma { get; set; }
        public bool Inativa { get; set; }
    }

    public class Funcionario
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Codigo { get; set; }
        public string Nome { get; set; }
    }

    public class Sequencia
    {
        /// <summary>
        /// Keyed by name, so each name has exactly one row and one Codigo.
        /// </summary>
        [Key]
        public string Nome { get; set; }
        public int Codigo { get; set; }
    }
}
