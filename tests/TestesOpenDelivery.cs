/*
 * Checks that the Open Delivery classes match that standard's JSON shape in both directions. The
 * first test builds a small merchant whose menu, category, offer, item and option group point at
 * each other by id. It serializes the merchant, then reads the result back as a JObject to test
 * keys and type markers. The second test deserializes a sample order and checks that prices,
 * quantities and nested objects land in the right properties with the right numeric types.
 */
using JalbeRix.OpenDelivery;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Xunit;

namespace Testes
{
    public class TestesOpenDelivery
    {
        [Fact]
        public void J14_MerchantViraJsonOpenDelivery()
        {
            var merchant = new Merchant
            {
                id = "m1",
                basicInfo = new BasicInfo { name = "Loja", createdAt = "2026-01-01T00:00:00Z", address = new Address { city = "Campinas", latitude = -22.9f } },
                menus = new List<Menu> { new Menu { id = "menu1", categoryId = new List<string> { "cat1" } } },
                categories = new List<Category> { new Category { id = "cat1", itemOfferId = new List<string> { "of1" } } },
                items = new List<Item> { new Item { id = "it1", name = "Pizza", nutritionalInfo = new NutritionalInfo { calories = "800" } } },
                itemOffers = new List<ItemOffer> { new ItemOffer { id = "of1", itemId = "it1", price = new Promocao { value = 40 }, optionGroupsIds = new List<string> { "og1" } } },
                optionGroups = new List<OptionGroup> { new OptionGroup { id = "og1", minPermitted = 0, maxPermitted = 2, options = new List<Option> { new Option { id = "op1", itemId = "it1" } } } },
                services = new List<Service> { new Service { id = "s1", menuId = "menu1" } },
            };

            // DateParseHandling None keeps createdAt as its original text. By default
            // Newtonsoft.Json would turn it into a DateTime, and the string comparison would then
            // see a reformatted value.
            var json = JsonConvert.DeserializeObject<JObject>(JsonConvert.SerializeObject(merchant), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });

            Assert.Equal("MERCHANT", (string)json["type"]);
            Assert.Equal("2026-01-01T00:00:00Z", (string)json["basicInfo"]["createdAt"]);
            Assert.Equal("Campinas", (string)json["basicInfo"]["address"]["city"]);
            Assert.Equal("cat1", (string)json["menus"][0]["categoryId"][0]);
            Assert.Equal("of1", (string)json["categories"][0]["itemOfferId"][0]);
            // Type markers come from fields with fixed values, such as Item.type, which the
            // serializer writes even though they are fields.
            Assert.Equal("ITEM", (string)json["items"][0]["type"]);
            Assert.Equal("800", (string)json["items"][0]["nutritionalInfo"]["calories"]);
            Assert.Equal("ITEM_OFFER", (string)json["itemOffers"][0]["type"]);
            Assert.Equal("OPTION_GROUP", (string)json["optionGroups"][0]["type"]);
            Assert.Equal("OPTION", (string)json["optionGroups"][0]["options"][0]["type"]);
            // maxPermitted of 2 comes back as a JSON number, not text.
            Assert.Equal(2, (int)json["optionGroups"][0]["maxPermitted"]);
            Assert.Equal("SERVICE", (string)json["services"][0]["type"]);
        }

        [Fact]
        public void J14_PedidoOpenDeliveryViraOrderDetail()
        {
            // The sample's figures agree with each other: the item line of 90, plus the 8 fee,
            // less the 10 discount, gives the 88 order amount, which the single pending cash
            // payment covers.
            const string json = @"{
  ""id"": ""o1"", ""type"": ""DELIVERY"", ""displayId"": ""42"", ""createdAt"": ""2026-12-14T12:00:00Z"",
  ""merchant"": { ""id"": ""m1"", ""name"": ""Loja"" },
  ""items"": [ { ""id"": ""i1"", ""index"": 1, ""name"": ""Pizza"", ""externalCode"": ""789"", ""unit"": ""UN"", ""quantity"": 2,
      ""specialInstructions"": ""sem cebola"", ""unitPrice"": { ""value"": 40.0, ""currency"": ""BRL"" },
      ""optionsPrice"": { ""value"": 5.0, ""currency"": ""BRL"" }, ""totalPrice"": { ""value"": 90.0, ""currency"": ""BRL"" } } ],
  ""otherFees"": [ { ""name"": ""Entrega"", ""type"": ""DELIVERY_FEE"", ""price"": { ""value"": 8.0, ""currency"": ""BRL"" } } ],
  ""discounts"": [ { ""value"": 10.0, ""target"": ""CART"" } ],
  ""total"": { ""items"": 90.0, ""otherFees"": 8.0, ""discount"": 10.0, ""orderAmount"": 88.0 },
  ""payments"": { ""prepaid"": 0, ""pending"": 88.0, ""methods"": [ { ""value"": 88.0, ""currency"": ""BRL"", ""type"": ""PENDING"", ""method"": ""CASH"", ""changeFor"": 100.0 } ] },
  ""customer"": { ""id"": ""c1"", ""name"": ""Maria"", ""phone"": { ""number"": ""19999999999"" }, ""documentNumber"": ""12345678900"" },
  ""delivery"": { ""deliveredBy"": ""MERCHANT"", ""deliveryAddress"": { ""city"": ""Campinas"", ""streetName"": ""Rua A"", ""streetNumber"": ""10"", ""coordinates"": { ""latitude"": -22.9, ""longitude"": -47.06 } } }
}";

            var pedido = JsonConvert.DeserializeObject<OrderDetail>(json);

            Assert.Equal("42", pedido.displayId);
            Assert.Equal("m1", pedido.merchant.id);
            var item = pedido.items[0];
            // Assert.Equal on object arrays compares boxed values, so each expected literal must
            // have the property's exact type. The quantity is a float, 2f, and the prices are
            // decimals, 40m, 5m and 90m; writing 2m here would fail.
            Assert.Equal(new object[] { "Pizza", "789", 2f, "sem cebola", 40m, 5m, 90m },
                new object[] { item.name, item.externalCode, item.quantity, item.specialInstructions, item.unitPrice.value, item.optionsPrice.value, item.totalPrice.value });
            Assert.Equal(8m, pedido.otherFees[0].price.value);
            // The discount value, order amount and change are floats, unlike the decimal prices.
            Assert.Equal(10f, pedido.discounts[0].value);
            Assert.Equal(88f, pedido.total.orderAmount);
            Assert.Equal(100f, pedido.payments.methods[0].changeFor);
            Assert.Equal("19999999999", pedido.customer.phone.number);
            // The JSON -22.9 is read as the nearest float, which equals the -22.9f literal.
            Assert.Equal(-22.9f, pedido.delivery.deliveryAddress.coordinates.latitude);
        }
    }
}
