// Stand-in for the Muneris SDK's virtual store (namespace Muneris.VirtualStore): in-app purchases.
using System;
using System.Collections.Generic;

namespace Muneris.VirtualStore
{
	public static class VirtualStore
	{
		public static void QueryProductPackages(ProductPackageQuery query)
		{
			throw new NotImplementedException();
		}

		public static void Purchase(string packageId)
		{
			throw new NotImplementedException();
		}

		public static void Restore()
		{
			throw new NotImplementedException();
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
