using NtClass.Controls.ntGrid;
using System;
using System.Collections.Generic;

namespace JalbeRix.Orcamento
{
    /// <summary>
    /// A source of quotes for the point of sale; the sale adds each quote it imports to
    /// ListarOrcamentosVendidos().
    /// </summary>
    public abstract class BaseOrcamento
    {
        protected SortableBindingList<orcamento> listaOrcamentos = new SortableBindingList<orcamento>();
        private readonly List<orcamento> orcamentosVendidos = new List<orcamento>();

        public SortableBindingList<orcamento> ListaOrcamentos { get { return listaOrcamentos; } }
        public orcamento OrcamentoAtivo { get; set; }
        public bool EditarOrcamento { get; set; }

        public abstract ParametrosSQL.Orcamento.TipoOrcamento TipoOrcamento { get; set; }

        /// <summary>
        /// The quotes sold in the sale under way.
        /// </summary>
        public List<orcamento> ListarOrcamentosVendidos()
        {
            return orcamentosVendidos;
        }

        public abstract void VendaFinalizada(bool sucesso, dadosCupom cupom);
        public abstract void VendaCancelada(dadosCupom cupom);
        public abstract void CarregarListaOrcamentos();
        public abstract void CarregarListaOrcamentos(DateTime dataOrcamento);
        public abstract bool CarregarOrcamento(string codigo);
        public abstract bool BloquearOrcamento(orcamento orcamento, bool force);
        public abstract bool DesbloquearOrcamento(orcamento orcamento);
    }
}
