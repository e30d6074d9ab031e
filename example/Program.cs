using System;

namespace clt
{
    // Does what a COM host does with clt.reg: example.exe TEXT KEY
    class Program
    {
        static void Main(String[] args)
        {
            reg regObj = new reg();
            // args[0] is the text and args[1] the key; fewer than two arguments throws
            // IndexOutOfRangeException.
            String request = regObj.encrypt(args[0], args[1]);
            Console.WriteLine("Encrypted request: " + request);
            String reply = regObj.send(request);
            Console.WriteLine("Reply: " + reply);
            Console.WriteLine("Decrypted reply:");
            Console.WriteLine(regObj.getResponse(reply, args[1]));
        }
    }
}
