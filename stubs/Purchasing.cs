// Billing stand-in (UnityEngine.Purchasing): a store that knows the products it was initialised
// with, answers every purchase as failed (unpaid) and every restore with nothing owned. Nothing
// makes it pay.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined, ProductUnavailable }
	public enum InitializationFailureReason { NoProductsAvailable }

	public class Product
	{
		public string id { get; private set; }
		public bool availableToPurchase { get { return true; } }
		public Product(string id) { this.id = id; }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		Product[] products { get; }
		void InitiatePurchase(Product product);
		void RestoreTransactions();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();
		public static ConfigurationBuilder Instance() { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new Product(id));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0)
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
			else
				listener.OnInitialized(new Store(listener, builder.products.ToArray()));
		}

		private class Store : IStoreController
		{
			private readonly IStoreListener listener;
			public Product[] products { get; private set; }

			public Store(IStoreListener listener, Product[] products) { this.listener = listener; this.products = products; }

			public void InitiatePurchase(Product product)
			{
				Debug.Log("Store: purchase of " + product.id + " not paid");
				listener.OnPurchaseFailed(product, products.Contains(product) ? PurchaseFailureReason.PaymentDeclined : PurchaseFailureReason.ProductUnavailable);
			}

			public void RestoreTransactions()
			{
				Debug.Log("Store: restore finds nothing owned");
			}
		}
	}
}
