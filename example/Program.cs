// Starts the example: "przemalowanie" runs the recolouring tool in the current folder; otherwise
// the game starts at the main menu and each line read from standard input is one tap or key.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "przemalowanie")
        {
            Przyklad.Przemaluj();
            Debug.log.ForEach(Console.WriteLine);
            return;
        }
        Przyklad przyklad = new Przyklad();
        Console.Write(przyklad.Ekran());
        string linia;
        while (!Application.quitRequested && (linia = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + linia);
            try
            {
                Console.Write(przyklad.Wykonaj(linia));
            }
            catch (Exception blad)
            {
                Console.WriteLine("error: " + blad.Message);
            }
        }
    }
}
