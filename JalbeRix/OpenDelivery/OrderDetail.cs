/*
 * Shape of a received order, nested by part: line items, extra fees, discounts with sponsor
 * shares, totals, payments, customer, and delivery or takeout details. The nested classes keep
 * names such as Delivery, Payment and Total under OrderDetail, while Customer stays at namespace
 * level. Most amounts here are float, except fee prices, which use the decimal Valor with its
 * currency.
 */
using System.Collections.Generic;

namespace JalbeRix.OpenDelivery
{
    public class OrderDetail
    {
        public string id { set; get; }
        /// <summary>
        /// Unlike the fixed tag fields on merchant types, the type here is an ordinary settable
        /// property with no default.
        /// </summary>
        public string type { set; get; }
        public string displayId { set; get; }
        public string createdAt { set; get; }
        public string orderTiming { set; get; }
        public string preparationStartDateTime { set; get; }
        /// <summary>
        /// The full Merchant type is reused, so an order can embed the whole merchant record.
        /// </summary>
        public Merchant merchant { set; get; }
        public List<ItemOrder> items { set; get; }
        public List<OtherFee> otherFees { set; get; }
        public List<Discount> discounts { set; get; }
        public Total total { set; get; }
        /// <summary>
        /// A single Payment object despite the plural name; the per-method list lives inside it.
        /// </summary>
        public Payment payments { set; get; }
        public Customer customer { set; get; }
        public Delivery delivery { set; get; }
        public Takeout takeout { set; get; }
        public string extraInfo { set; get; }

        public class OtherFee
        {
            public string name { set; get; }
            public string type { set; get; }
            public string receivedBy { set; get; }
            public string receiverDocument { set; get; }
            /// <summary>
            /// Fee price is a Valor, so it is decimal and has a currency, unlike the float amounts
            /// around it.
            /// </summary>
            public Valor price { set; get; }
            public string observation { set; get; }
        }

        public class Discount
        {
            /// <summary>
            /// The discount holds one float value, and sponsorshipValues lists named float amounts
            /// alongside it.
            /// </summary>
            public float value { set; get; }
            public string target { set; get; }
            public string targetId { set; get; }
            public List<SponsorshipValue> sponsorshipValues { set; get; }

            public class SponsorshipValue
            {
                public string name { set; get; }
                public float value { set; get; }
            }
        }

        /// <summary>
        /// Four float totals; nothing here derives orderAmount from items, otherFees and discount,
        /// so they hold whatever is assigned.
        /// </summary>
        public class Total
        {
            public float items { set; get; }
            public float otherFees { set; get; }
            public float discount { set; get; }
            public float orderAmount { set; get; }
        }

        public class Payment
        {
            /// <summary>
            /// Float value types default to 0 when never set, so an unset prepaid or pending amount
            /// reads as zero, not as missing.
            /// </summary>
            public float prepaid { set; get; }
            public float pending { set; get; }
            public List<Method> methods { set; get; }

            public class Method
            {
                public float value { set; get; }
                public string currency { set; get; }
                public string type { set; get; }
                public string method { set; get; }
                public string methodInfo { set; get; }
                /// <summary>
                /// Also a float, so it reads 0 when never assigned.
                /// </summary>
                public float changeFor { set; get; }
            }
        }

        public class Delivery
        {
            public string deliveredBy { set; get; }
            public DeliveryAddress deliveryAddress { set; get; }
            public string estimatedDeliveryDateTime { set; get; }
            public string deliveryDateTime { set; get; }

            public class DeliveryAddress
            {
                public string country { set; get; }
                public string streetName { set; get; }
                public string formattedAddress { set; get; }
                public string streetNumber { set; get; }
                public string city { set; get; }
                public string postalCode { set; get; }
                public Coordinate coordinates { set; get; }
                public string neighborhood { set; get; }
                public string state { set; get; }
                public string complement { set; get; }

                /// <summary>
                /// Float keeps about seven significant digits, so a latitude written as -23.5505199
                /// keeps only the first seven of them.
                /// </summary>
                public class Coordinate
                {
                    public float latitude { set; get; }
                    public float longitude { set; get; }
                }
            }
        }

        /// <summary>
        /// Takeout and delivery are separate reference properties; either can be null when not
        /// assigned.
        /// </summary>
        public class Takeout
        {
            public string mode { set; get; }
            public string takeoutDateTime { set; get; }
        }
    }

    public class Customer
    {
        public string id { set; get; }
        public Phone phone { set; get; }
        public string documentNumber { set; get; }
        public string name { set; get; }
        /// <summary>
        /// A count stored as a float.
        /// </summary>
        public float ordersCountOnMerchant { set; get; }

        public class Phone
        {
            public string number { set; get; }
            public string extension { set; get; }
        }
    }
}
