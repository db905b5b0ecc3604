using System;

namespace CryptoExample
{
    /// <summary>
    /// Does the COM host's part: creates Crypto through ICrypto and asks it about one licence key.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.WriteLine("usage: CryptoExample.exe license pubkey guid path");
                return;
            }
            Crypto.ICrypto crypto = new Crypto.Crypto();
            Console.WriteLine(crypto.IsValid(args[0], args[1], args[2], args[3]));
        }
    }
}
