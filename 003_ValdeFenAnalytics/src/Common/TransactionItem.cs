/*
 * Holds one product line of a purchase for a transaction event and exposes its values through
 * read-only properties. Writer writes each item as a JSON member keyed by its SKU, with the name,
 * category, price, quantity and currency under short keys such as "inm" and "ip".
 */
namespace ValdeFen.Analytics.Common {
    /// <summary>
    /// Transaction attributes
    /// </summary>
    internal class TransactionItem {
        /// <summary>
        /// Becomes the member name of the item's JSON object, for example "A002385":{...}.
        /// </summary>
        private string _sku;
        private string _name;
        private string _category;
        private string _currencyCode;
        private int _quantity;
        /// <summary>
        /// Written with the invariant culture, so 2.5 is sent as 2.5 whatever decimal separator the
        /// host uses.
        /// </summary>
        private float _price;

        /// <summary>
        /// Stock Keeping Units (SKU). Unique identifier for product.
        /// Example: A002385
        /// </summary>
        public string Sku {
            get { return _sku; }
        }

        /// <summary>
        /// Product name
        /// Example:.386 Camouflage-RH
        /// </summary>
        public string Name {
            get { return _name; }
        }

        /// <summary>
        /// Product category
        /// Example: WeaponSkin
        /// </summary>
        public string Category {
            get { return _category; }
        }

        /// <summary>
        /// Defines the currency used with the associated transaction. (3 characters)
        /// Example: USD
        /// </summary>
        public string CurrencyCode {
            get { return _currencyCode; }
        }

        /// <summary>
        /// The number of product units bought. (numeric, >= 0)
        /// </summary>
        public int Quantity {
            get { return _quantity; }
        }

        /// <summary>
        /// The unit price of the product. (numeric, >= 0)
        /// </summary>
        public float Price {
            get { return _price; }
        }
    }
}
