// Stand-in for the Muneris SDK's virtual store (namespace Muneris.VirtualStore): in-app purchases. The packages are those
// of the settings file; a purchase is never paid and a restore finds nothing.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Muneris.VirtualStore
{
	public static class VirtualStore
	{
		public static void QueryProductPackages(ProductPackageQuery query)
		{
			List<ProductPackage> packages = Packages();
			Settings.Call<IVirtualStoreCallback>(c => c.OnProductPackagesQuery(packages, null));
		}

		// A listed package is cancelled and an unknown one fails: no payment is ever taken.
		public static void Purchase(string packageId)
		{
			ProductPackage package = Packages().Find(p => p.PackageId == packageId);
			VirtualStoreException unpaid = package != null
				? new VirtualStorePurchaseCancelledException("The stand-in store takes no payment")
				: new VirtualStoreException("Unknown package " + packageId);
			if (package == null)
				package = new ProductPackage(packageId, 0, null);
			Settings.Call<IVirtualStoreCallback>(c => c.OnProductPackagePurchase(package, unpaid));
		}

		public static void Restore()
		{
			Settings.Call<IVirtualStoreCallback>(c => c.OnProductPackageRestore(new List<ProductPackage>(), null));
		}

		// Stand-in only, for a test's own call: hands a product message to the callbacks, as the SDK does for a paid
		// purchase or a remote credit.
		public static void DeliverProductMessage(ProductMessage message)
		{
			Settings.Call<IProductMessageCallback>(c => c.OnProductMessageReceive(message));
		}

		static List<ProductPackage> Packages()
		{
			List<ProductPackage> packages = new List<ProductPackage>();
			JsonNode listed = Settings.Section("packages");
			if (listed != null)
				foreach (JsonNode p in listed.AsArray())
					packages.Add(new ProductPackage((string)p["packageId"], (double)p["price"], p["localPrice"] == null ? null : new AppStoreInfo((string)p["localPrice"])));
			return packages;
		}
	}

	public class ProductPackageQuery
	{
	}

	public class Product
	{
		public string ProductId { get; }
		public string Name { get; }
		public string Description { get; }

		public Product(string productId, string name, string description)
		{
			ProductId = productId;
			Name = name;
			Description = description;
		}
	}

	public class AppStoreInfo
	{
		public string LocalPriceWithCurrency { get; }

		public AppStoreInfo(string localPriceWithCurrency)
		{
			LocalPriceWithCurrency = localPriceWithCurrency;
		}
	}

	public class ProductPackage
	{
		public string PackageId { get; }
		public double Price { get; }
		public AppStoreInfo AppStoreInfo { get; }

		public ProductPackage(string packageId, double price, AppStoreInfo appStoreInfo)
		{
			PackageId = packageId;
			Price = price;
			AppStoreInfo = appStoreInfo;
		}
	}

	public class ProductPackageBundle
	{
		public Product Product { get; }
		public long Quantity { get; }

		public ProductPackageBundle(Product product, long quantity)
		{
			Product = product;
			Quantity = quantity;
		}
	}

	public class ProductMessage
	{
		public string Source { get; }
		public IEnumerable<ProductPackageBundle> ProductPackageBundles { get; }

		public ProductMessage(string source, IEnumerable<ProductPackageBundle> productPackageBundles)
		{
			Source = source;
			ProductPackageBundles = productPackageBundles;
		}
	}

	public class VirtualStoreException : Exception
	{
		public VirtualStoreException(string message) : base(message)
		{
		}
	}

	public class VirtualStorePurchaseCancelledException : VirtualStoreException
	{
		public VirtualStorePurchaseCancelledException(string message) : base(message)
		{
		}
	}

	public interface IVirtualStoreCallback
	{
		void OnProductsQuery(List<Product> products, VirtualStoreException exception);
		void OnProductPackagesQuery(List<ProductPackage> productPackages, VirtualStoreException exception);
		void OnProductPackagePurchase(ProductPackage productPackage, VirtualStoreException exception);
		void OnProductPackageDefer(ProductPackage productPackage, VirtualStoreException exception);
		void OnProductPackageRestore(List<ProductPackage> productPackages, VirtualStoreException exception);
	}

	public interface IPurchaseStatusCallback
	{
		void OnProductPurchaseComplete(ProductPackage productPackage);
		void OnProductPurchaseFail(ProductPackage productPackage, VirtualStoreException e);
		void OnProductPurchaseCancel(ProductPackage productPackage);
	}

	public interface IProductMessageCallback
	{
		void OnProductMessageReceive(ProductMessage productMessage);
	}
}
