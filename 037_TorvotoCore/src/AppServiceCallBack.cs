namespace Torvoto.Core
{
	/// <summary>
	/// Calls the method behind a service with the arguments given to <see cref="AppService.Invoke"/>.
	/// </summary>
	public delegate object AppServiceCallBack( object[] args );
}
