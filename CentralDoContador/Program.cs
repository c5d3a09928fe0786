using CentralDoContador;
using System;
using System.Windows.Forms;

namespace PlataformaDoContador
{
    public static class Program
    {
        /// <summary>
        /// Whether the shop's database answered at start; the window hides what needs it otherwise.
        /// </summary>
        public static bool SQL_Server_Ativo;

        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            using (var db = new JalbeRix.Entities(JalbeRix.WelroRelSQL.StringConnection()))
            {
                SQL_Server_Ativo = JalbeRix.DAL.daoUtil.TrataErroSQL(() => db.Database.CanConnect());
            }
            Application.Run(new tela_CDC());
        }
    }
}
