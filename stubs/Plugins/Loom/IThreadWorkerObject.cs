// Stand-in for Frankfort.Threading's IThreadWorkerObject: a piece of work a ThreadPoolScheduler runs on a thread.
namespace Frankfort.Threading
{
	public interface IThreadWorkerObject
	{
		void ExecuteThreadedWork();
		void AbortThreadedWork();
	}
}
