/*
 * Root merchant record plus its basic info, money and contact shapes. A Merchant holds flat lists
 * of services, menus, items, categories, offers, option groups and availabilities, which point at
 * each other by id. Money values pair an amount with a currency whose constructors preset "R$".
 */
using System.Collections.Generic;

namespace JalbeRix.OpenDelivery
{
    public class Merchant
    {
        /// <summary>
        /// Fixed tag held as a field with an initializer, so every new Merchant starts with it.
        /// </summary>
        public string type = "MERCHANT";
        public string lastUpdate { set; get; }
        public int TTL { set; get; }
        public string id { set; get; }
        public string status { set; get; }
        public BasicInfo basicInfo { set; get; }
        public List<Service> services { set; get; }
        public List<Menu> menus { set; get; }
        public List<Item> items { set; get; }
        public List<Category> categories { set; get; }
        public List<ItemOffer> itemOffers { set; get; }
        public List<OptionGroup> optionGroups { set; get; }
        public List<Availability> availabilities { set; get; }
    }

    public class BasicInfo
    {
        public string name { set; get; }
        public string document { set; get; }
        public string corporateName { set; get; }
        public string description { set; get; }
        public decimal averageTicket { set; get; }
        public decimal averagePreparationTime { set; get; }
        /// <summary>
        /// Minimum order is a Valor, so it carries a currency besides the decimal amount.
        /// </summary>
        public Valor minOrderValue { set; get; }
        public string merchantType { set; get; }
        public List<string> merchantCategories { set; get; }
        public Address address { set; get; }
        /// <summary>
        /// Holds a single string even though the name is plural.
        /// </summary>
        public string contactEmails { set; get; }
        public ContactPhones contactPhones { set; get; }
        public string logoURL { set; get; }
        public string bannerURL { set; get; }
        public string createdAt { set; get; }
    }

    /// <summary>
    /// Amount plus currency; the constructor presets "R$", so objects built in code carry it unless
    /// it is overwritten.
    /// </summary>
    public class Valor
    {
        public decimal value { set; get; }
        public string currency { set; get; }

        public Valor()
        {
            this.currency = "R$";
        }
    }

    #region Preco
    /// <summary>
    /// Used as the price of offers and options; originalValue sits beside value, and the currency
    /// is preset the same way as in Valor.
    /// </summary>
    public class Promocao
    {
        public decimal value { set; get; }
        public decimal originalValue { set; get; }
        public string currency { set; get; }

        public Promocao()
        {
            this.currency = "R$";
        }
    }
    #endregion

    public class ContactPhones
    {
        public string commercialNumber { set; get; }
        public string whatsappNumber { set; get; }
    }
}
