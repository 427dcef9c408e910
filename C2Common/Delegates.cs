/*
 * Delegates for one- or two-argument functions and a parameterless action.
 */
namespace C2Common
{
	public delegate TResult Function<T, TResult>(T arg);

	public delegate TResult Function<T1, T2, TResult>(T1 arg1, T2 arg2);

	public delegate void Action();
}
