/*
 * Hands out decreasing ids under a lock, so concurrent callers never get the same one; with the
 * default start the first call returns -101, then -102.
 */
using CentralServer;
using Garvanex.Infrastructure;

namespace Garvanex.Data {
  public class IdGenerator {
    private readonly object _idSyncLock = new object();
    private int _id;

    public IdGenerator(int id = -100) {
      _id = id;
    }

    public int GetNextId() {
      int result;
      lock (_idSyncLock) {
        result = --_id;
      }
      return result;
    }
  }
}
