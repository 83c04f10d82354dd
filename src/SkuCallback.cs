// Wraps a method taking the sku so it can be passed where a Boo.Lang.ICallable is taken (as GameIAPShop_Callbacks.PurchaseCallback does for items).
public class SkuCallback : Boo.Lang.ICallable
{
	private readonly System.Action<string> action;
	public SkuCallback(System.Action<string> action) { this.action = action; }
	public object Call(object[] args) { action((string)args[0]); return null; }
}
