/*
 * Models a sale in progress and the receipt it ends in. An orcamento gathers a customer, sold
 * items, exchanged items and payments. Its Total changes only when Recalcular is called, which
 * sums each item's SubTotal: quantity times unit price, less that item's own discount. The order
 * discount, tip, exchanges and payments are left out of that sum. dadosCupom carries the finished
 * receipt, with itensCupom lines and a Total that is set directly rather than derived. Lists and
 * the customer start as empty objects, so callers can add to them without null checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalbeRix.Orcamento
{
    public class orcamento
    {
        /// <summary>
        /// The quote type is required at construction; ArquivoORC is the only value the enum
        /// defines.
        /// </summary>
        public orcamento(ParametrosSQL.Orcamento.TipoOrcamento tipoOrcamento)
        {
            this.tipoOrcamento = tipoOrcamento;
        }

        public ParametrosSQL.Orcamento.TipoOrcamento tipoOrcamento { get; set; }
        public string Codigo { get; set; }
        public DateTime DataHora { get; set; }
        public clienteOrc Cliente { get; set; } = new clienteOrc();
        public decimal Desconto { get; set; }
        /// <summary>
        /// Nullable, so a quote with no tip at all can be told apart from one with a tip of zero.
        /// </summary>
        public decimal? Gorjeta { get; set; }
        public List<itensOrc> ListaItens { get; set; } = new List<itensOrc>();
        public List<trocaOrc> ListaTrocas { get; set; } = new List<trocaOrc>();
        public List<pagOrc> ListaPagamento { get; set; } = new List<pagOrc>();
        public string Obs { get; set; }
        /// <summary>
        /// DateTime.MinValue when the quote gives no expiry.
        /// </summary>
        public DateTime Validade { get; set; }
        public string BloqueadoPor { get; set; }
        public bool Atacado { get; set; }
        /// <summary>
        /// What the items add up to, as of the last Recalcular.
        /// </summary>
        public decimal Total { get; private set; }

        public void Recalcular()
        {
            // Example: items of 2 × 10.00 less 1.00 and 1 × 5.00 give 19.00 + 5.00 = 24.00. An
            // empty list gives 0, and neither Desconto nor ListaTrocas changes the result.
            Total = ListaItens.Sum(i => i.SubTotal);
        }
    }

    public class itensOrc
    {
        /// <summary>
        /// Text fields start as empty strings, so a line built without them is not null there; Obs
        /// has no default and can be null.
        /// </summary>
        public string CodBar { get; set; } = "";
        public decimal Qtd { get; set; }
        public decimal ValorUnitario { get; set; }
        public decimal Desconto { get; set; }
        public string Descricao { get; set; } = "";
        public string SiglaUnidade { get; set; } = "";
        public string Aliquota { get; set; } = "";
        public string CstIcms { get; set; } = "";
        public string Tipo { get; set; } = "";
        public DateTime DataHora { get; set; }
        public string CampoLivre { get; set; } = "";
        public string Ncm { get; set; } = "";
        public string NcmEx { get; set; } = "";
        public string CstPis { get; set; } = "";
        public string AliquotaPis { get; set; } = "";
        public string CstCofins { get; set; } = "";
        public string AliquotaCofins { get; set; } = "";
        public string Cest { get; set; } = "";
        public string Obs { get; set; }
        public int Cod_Vendedor { get; set; }

        /// <summary>
        /// Computed on every read and never stored: 3 × 2.50 − 0.50 = 7.00. A Desconto larger than
        /// Qtd × ValorUnitario makes it negative.
        /// </summary>
        public decimal SubTotal { get { return Qtd * ValorUnitario - Desconto; } }
    }

    /// <summary>
    /// An item of the receipt; Kit below zero marks a kit's part, left out of the export.
    /// </summary>
    public class itensCupom : itensOrc
    {
        public int Kit { get; set; }
        public decimal DescontoRateio { get; set; }
        public string Vendedor_Nome { get; set; }
    }

    public class clienteOrc
    {
        public string Codigo { get; set; }
        /// <summary>
        /// "pj" or "pf".
        /// </summary>
        public string Tipo { get; set; }
        public string CpfCnpj { get; set; }
        public string RgIe { get; set; }
        public string Nome { get; set; }
        public string Endereco { get; set; }
        public string Bairro { get; set; }
        public string Municipio { get; set; }
        public string UF { get; set; }
        public string CEP { get; set; }
        public string Telefone { get; set; }
    }

    public class pagOrc
    {
        public int Codigo { get; set; }
        public int CodigoInterno { get; set; }
        public string Descricao { get; set; }
        public decimal ValorPago { get; set; }
        public string Especial { get; set; }
        public string Obs { get; set; }
    }

    public class trocaOrc
    {
        public string CodBar { get; set; }
        public string Descricao { get; set; }
        public decimal Qtd { get; set; }
        public decimal ValorUnitario { get; set; }
        public int Cod_Vendedor { get; set; }

        /// <summary>
        /// Unlike itensOrc there is no discount term, so an exchange always counts at full quantity
        /// times price.
        /// </summary>
        public decimal SubTotal { get { return Qtd * ValorUnitario; } }
    }

    /// <summary>
    /// The receipt the point of sale hands in when a sale ends.
    /// </summary>
    public class dadosCupom
    {
        public string IdentificacaoCupom { get; set; }
        public List<itensCupom> ListaItens { get; set; } = new List<itensCupom>();
        public clienteOrc Cliente { get; set; } = new clienteOrc();
        public decimal Desconto { get; set; }
        /// <summary>
        /// A plain value set by whoever fills the receipt; nothing here keeps it equal to the sum
        /// of the items.
        /// </summary>
        public decimal Total { get; set; }
        public List<pagOrc> ListaPagamento { get; set; } = new List<pagOrc>();
        public List<trocaOrc> ListaTrocas { get; set; } = new List<trocaOrc>();
        public DateTime DataHoraEmissao { get; set; }
        public string ChaveDeAcesso { get; set; }
    }
}
