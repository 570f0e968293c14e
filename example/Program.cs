/*
 * Returns 2 without touching DaYinDll when fewer than two arguments are given; otherwise it calls
 * Init before CheckUse, in that order, and returns 0 after printing.
 */
using System;
using System.IO;

namespace Example
{
    /// <summary>
    /// 代替自助终端程序: Init 连接字符串, 再把 JSON 文件交给 CheckUse, 打印其结果
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: mono Example.exe \"<connection string>\" <json file>");
                return 2;
            }
            DaYinDll.DaYinDll dll = new DaYinDll.DaYinDll();
            dll.Init(args[0]);
            Console.WriteLine(dll.CheckUse(File.ReadAllText(args[1])));
            return 0;
        }
    }
}
