// Stand-in for the maker's NtClass library, which isn't to be had: only the members that
// JalbeRix and the Central do Contador call.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace NtClass
{
    public static class ProtNt
    {
        /// <summary>
        /// Logs folder beside the program, created when missing.
        /// </summary>
        public static string DiretorioLogs
        {
            get
            {
                var pasta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
                Directory.CreateDirectory(pasta);
                return pasta;
            }
        }
    }

    public static class Login
    {
        /// <summary>
        /// Appends the message, with its time and origin, to the day's log file.
        /// </summary>
        public static void Log(string mensagem, string origem)
        {
            var arquivo = Path.Combine(ProtNt.DiretorioLogs, "Log_" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
            lock (typeof(Login))
            {
                File.AppendAllText(arquivo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + origem + "]" + Environment.NewLine + mensagem + Environment.NewLine);
            }
        }
    }
}

namespace ntClass.Forms
{
    public static class Message_Box
    {
        /// <summary>
        /// Shows an error box; with registrarLog the message also goes to the log.
        /// </summary>
        public static void Error(string mensagem, string titulo, bool registrarLog)
        {
            if (registrarLog)
                NtClass.Login.Log(mensagem, titulo);
            MessageBox.Show(mensagem, titulo, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}

namespace NtClass.Code
{
    public static class Util
    {
        /// <summary>
        /// Text between the given occurrence of inicio and the next fim; empty when either is missing.
        /// </summary>
        public static string StrExtract(string texto, string inicio, string fim, int ocorrencia, bool ignorarMaiusculas, bool incluirMarcadores)
        {
            var comparacao = ignorarMaiusculas ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            int pos = -inicio.Length;
            for (int i = 0; i < ocorrencia; i++)
            {
                pos = texto.IndexOf(inicio, pos + inicio.Length, comparacao);
                if (pos < 0) return "";
            }
            int posFim = texto.IndexOf(fim, pos + inicio.Length, comparacao);
            if (posFim < 0) return "";
            if (incluirMarcadores)
                return texto.Substring(pos, posFim + fim.Length - pos);
            return texto.Substring(pos + inicio.Length, posFim - pos - inicio.Length);
        }
    }
}

namespace NtClass.Controls.ntGrid
{
    /// <summary>
    /// BindingList that a grid can sort by clicking a column header.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool ordenada;
        private ListSortDirection direcao;
        private PropertyDescriptor propriedade;

        protected override bool SupportsSortingCore { get { return true; } }
        protected override bool IsSortedCore { get { return ordenada; } }
        protected override ListSortDirection SortDirectionCore { get { return direcao; } }
        protected override PropertyDescriptor SortPropertyCore { get { return propriedade; } }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            IEnumerable<T> itens = Items.ToList();
            itens = direction == ListSortDirection.Ascending ? itens.OrderBy(i => prop.GetValue(i)) : itens.OrderByDescending(i => prop.GetValue(i));
            var ordem = itens.ToList();
            Items.Clear();
            foreach (var item in ordem) Items.Add(item);
            ordenada = true;
            direcao = direction;
            propriedade = prop;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            ordenada = false;
        }
    }
}
