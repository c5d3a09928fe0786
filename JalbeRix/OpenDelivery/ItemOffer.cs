/*
 * Catalog entries for a merchant menu: offers of items, options, availability windows and
 * nutritional details. Entries refer to each other through id strings, such as itemId,
 * availabilityIds and optionGroupsIds, rather than holding the objects.
 */
using System.Collections.Generic;

namespace JalbeRix.OpenDelivery
{
    public class ItemOffer
    {
        /// <summary>
        /// The tag is a public field with an initializer, so each new instance starts with this
        /// value, though it can still be reassigned.
        /// </summary>
        public string type = "ITEM_OFFER";
        public string id { set; get; }
        public string itemId { set; get; }
        public int index { set; get; }
        /// <summary>
        /// Price is a Promocao, which carries both a current and an original value.
        /// </summary>
        public Promocao price { set; get; }
        public List<string> availabilityIds { set; get; }
        public List<string> optionGroupsIds { set; get; }
    }

    #region Option
    public class Option
    {
        public string type = "OPTION";
        public string id { set; get; }
        public string itemId { set; get; }
        public int index { set; get; }
        public Promocao price { set; get; }
        public int maxPermitted { set; get; }
    }
    #endregion

    #region Availability

    public class Availability
    {
        public string type = "AVAILABILITY";
        public string id { set; get; }
        public string startDate { set; get; }
        public string endDate { set; get; }
        /// <summary>
        /// Hours reuse DiaDeTrabalho, the same day-of-week shape that service hours use.
        /// </summary>
        public List<DiaDeTrabalho> hours { set; get; }
    }
    #endregion

    #region NutritionalInfo
    public class NutritionalInfo
    {
        public string description { set; get; }
        public string calories { set; get; }
        public List<string> allergen { set; get; }
        public List<string> additives { set; get; }
        public List<string> suitableDiet { set; get; }
        /// <summary>
        /// Held as a string, not a bool.
        /// </summary>
        public string isAlcoholic { set; get; }
    }
    #endregion
}
