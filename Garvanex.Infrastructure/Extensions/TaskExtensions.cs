using System.Threading;
using System.Threading.Tasks;

namespace Garvanex.Infrastructure.Extensions
{
	public static class TaskExtensions
	{
		/// <summary>
		/// Waits for the task and throws its own exception, not an AggregateException.
		/// </summary>
		public static void WaitSync(this Task task)
		{
			task.GetAwaiter().GetResult();
		}

		public static T WaitSync<T>(this Task<T> task)
		{
			return task.GetAwaiter().GetResult();
		}

		/// <summary>
		/// The task, or a cancelled one as soon as the token is cancelled (Task.WaitAsync of .NET 6).
		/// </summary>
		public static async Task WaitAsync(this Task task, CancellationToken cancellationToken)
		{
			var cancelled = new TaskCompletionSource<bool>();
			using (cancellationToken.Register(() => cancelled.TrySetCanceled(cancellationToken)))
			{
				await await Task.WhenAny(task, cancelled.Task).ConfigureAwait(false);
			}
		}

		public static async Task<T> WaitAsync<T>(this Task<T> task, CancellationToken cancellationToken)
		{
			await ((Task)task).WaitAsync(cancellationToken).ConfigureAwait(false);
			return await task.ConfigureAwait(false);
		}
	}
}
