namespace JalbeRix.OpenDelivery
{
    /// <summary>
    /// An item of an incoming order; prices carry their currency, as Valor does.
    /// </summary>
    public class ItemOrder
    {
        public string id { set; get; }
        public int index { set; get; }
        public string name { set; get; }
        public string externalCode { set; get; }
        public string unit { set; get; }
        public string ean { set; get; }
        public float quantity { set; get; }
        public string specialInstructions { set; get; }
        public Valor unitPrice { set; get; }
        public Valor optionsPrice { set; get; }
        public Valor totalPrice { set; get; }
    }
}
