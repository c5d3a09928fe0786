/*
 * Describes a merchant's Open Delivery menu as plain classes whose lower-case property names are
 * the JSON keys the serializer writes and reads. The pieces refer to each other by id rather than
 * by nesting: a Menu lists category ids and a Category lists item-offer and availability ids. An
 * OptionGroup, by contrast, carries its Option objects directly. Item and OptionGroup each hold a
 * fixed type field, so every serialized object names its own kind.
 */
using System.Collections.Generic;

namespace JalbeRix.OpenDelivery
{
    /// <summary>
    /// A menu lists its categories by id.
    /// </summary>
    public class Menu
    {
        public string id { set; get; }
        public string name { set; get; }
        public string description { set; get; }
        public string externalCode { set; get; }
        public string disclaimer { set; get; }
        public string disclaimerURL { set; get; }
        /// <summary>
        /// Ids that must match the id of a Category listed elsewhere in the merchant, as the
        /// serialization test builds them.
        /// </summary>
        public List<string> categoryId { set; get; }
    }

    #region Category
    /// <summary>
    /// A category lists its item offers and availabilities by id.
    /// </summary>
    public class Category
    {
        public string id { set; get; }
        public int index { set; get; }
        public string name { set; get; }
        public string description { set; get; }
        public string image { set; get; }
        public string externalCode { set; get; }
        public string status { set; get; }
        public List<string> availabilityId { set; get; }
        public List<string> itemOfferId { set; get; }
    }
    #endregion

    #region Item
    public class Item
    {
        /// <summary>
        /// This is a public field, not a property, but Newtonsoft.Json still writes public fields,
        /// so every serialized Item carries type ITEM.
        /// </summary>
        public string type = "ITEM";
        public string id { set; get; }
        public string name { set; get; }
        public string description { set; get; }
        public string externalCode { set; get; }
        public string image { set; get; }
        public NutritionalInfo nutritionalInfo { set; get; }
        public string serving { set; get; }
        public string unit { set; get; }
        public string ean { set; get; }
        public string status { set; get; }
    }
    #endregion

    #region OptionGroup
    /// <summary>
    /// minPermitted and maxPermitted bound how many options of the group can be chosen.
    /// </summary>
    public class OptionGroup
    {
        public string type = "OPTION_GROUP";
        public string id { set; get; }
        public int index { set; get; }
        public string name { set; get; }
        public string description { set; get; }
        public string externalCode { set; get; }
        public string status { set; get; }
        /// <summary>
        /// Plain ints, so an unset bound is written as 0 rather than left out of the JSON.
        /// </summary>
        public int minPermitted { set; get; }
        public int maxPermitted { set; get; }
        public List<Option> options { set; get; }
    }
    #endregion

    #region Address
    public class Address
    {
        public string country { set; get; }
        public string state { set; get; }
        public string city { set; get; }
        public string district { set; get; }
        public string street { set; get; }
        public string number { set; get; }
        public string complement { set; get; }
        public string reference { set; get; }
        public string postalCode { set; get; }
        /// <summary>
        /// Floats, so an unset coordinate is written as 0 rather than omitted, and only about seven
        /// significant digits are kept.
        /// </summary>
        public float latitude { set; get; }
        public float longitude { set; get; }
    }
    #endregion
}
