using JalbeRix;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// The tests share the database, the program's folder and the display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Testes
{
    public static class Ambiente
    {
        /// <summary>
        /// Empties the shop's database and the files the program keeps beside itself.
        /// </summary>
        public static void LimparBanco()
        {
            using (var db = new Entities(WelroRelSQL.StringConnection()))
            {
                db.Database.ExecuteSqlRaw("TRUNCATE \"Parametros\", \"Vendas\", \"Mercadorias\", \"FormasPgto\", \"Funcionarios\", \"Sequencias\"");
            }
            foreach (var arquivo in new[] { "PlataformaDoContador.cfg", "PlataformaDoContador.enviados" })
                File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, arquivo));
        }

        public static string NovaPasta()
        {
            var pasta = Path.Combine(Path.GetTempPath(), "testes_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            return pasta;
        }

        /// <summary>
        /// Waits, up to five seconds, until the condition holds.
        /// </summary>
        public static void Aguardar(Func<bool> condicao)
        {
            var relogio = Stopwatch.StartNew();
            while (!condicao() && relogio.ElapsedMilliseconds < 5000)
                System.Threading.Thread.Sleep(50);
        }

        public static void Gravar<T>(params T[] registros) where T : class
        {
            using (var db = new Entities(WelroRelSQL.StringConnection()))
            {
                db.AddRange(registros);
                db.SaveChanges();
            }
        }
    }

    /// <summary>
    /// Answers the modal dialogs that open while it lives: each one's title is kept, then
    /// responder acts on it (by default it is closed).
    /// </summary>
    public sealed class Dialogos : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 200 };
        public readonly List<string> Titulos = new List<string>();

        public Dialogos(Action<Form> responder = null)
        {
            timer.Tick += (s, e) =>
            {
                foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    Titulos.Add(f.Text);
                    (responder ?? (d => d.Close()))(f);
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
