/*
 * Echoes each argument, then on a Y key press downloads a text file over HTTP to a fixed local
 * path and waits for a final key.
 */
using System;
using System.Net;


namespace ConsoleApp1
{
    class Program
    {
        static void Main(string[] args)
        {
            foreach (var item in args)
            {
                Console.WriteLine(item);
            }


            Console.WriteLine("Press y/Y to update, or any key to quit:");


            var answer = Console.ReadKey();

            // Only the key is compared, so y and Y both match whatever the Shift state.
            if (answer.Key == ConsoleKey.Y)
            {
                using (WebClient cln = new WebClient())
                {
                    cln.Headers.Add("a", "a");
                    try
                    {
                        cln.DownloadFile("http://updates.example/daldavan.txt", @"C:/_GIT/MVC/ConsoleApp1/bin/Debug/daldavan.txt");
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                    }
                }


                // Printed even when the download failed, because the catch only writes the
                // exception.
                Console.WriteLine("\nupdate! Press any key to quit");
                Console.ReadKey();
            }
        }
    }
}
