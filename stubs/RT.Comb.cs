// Stand-in for RT.Comb, which no registry here serves: sequential GUIDs for SQL Server, whose last six bytes
// (the first that SQL Server compares) hold the milliseconds since 1970, one more than the last when the clock has not moved.
using System;

namespace RT.Comb
{
    public static class Provider
    {
        public static SqlCombProvider Sql { get; } = new SqlCombProvider();
    }

    public class SqlCombProvider
    {
        private readonly object _lock = new object();
        private long _lastMilliseconds;

        public Guid Create()
        {
            long milliseconds;
            lock (_lock)
            {
                milliseconds = _lastMilliseconds = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), _lastMilliseconds + 1);
            }

            var bytes = Guid.NewGuid().ToByteArray();
            for (var i = 0; i < 6; i++)
            {
                bytes[15 - i] = (byte)(milliseconds >> (8 * i));
            }

            return new Guid(bytes);
        }
    }
}
