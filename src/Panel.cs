/*
 * Runs a turn-based building and trading game on a field grid made of the children of swiat,
 * holding each player's state in parallel arrays indexed by aktualnyGracz. Buildings are kept as a
 * string of digits with a matching ';'-terminated list of field names, and territories as
 * ';'-terminated lists of child indices, searched with Contains on ';'-wrapped ids. Start reads
 * the menu settings, hands the grid to cpu and calls RozpocznijNowaTure. That method first runs
 * the start-position phase through PoczatekGry; after it, each turn moves thieves, adds income,
 * may draw new contracts, and then either prepares the windows for a local player or lets cpu
 * decide. UI handlers change the stock and rebuild the build and contract windows, and NoweOkno
 * keeps stareOkno, which decides what clicks, Escape and camera input do.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Panel : MonoBehaviour
{
    public GameObject[] okno;                        //Okno główne w grze.
    public Text[] surowceTekst;                      //Tekst odnośnie ilości surowców
    public Text duzyKomunikat;                       //Duży komunikat, kto aktualnie operuje w grze
    public Text komunikat;                           //Komunikat akcji gracza
    public GameObject pasekAkcji;                    //Pasek akcji w grze
    public Transform budowle;                        //Transform w którym będą dodawane budowle gracza
    public Camera kamera;                            //Główna kamera gry
    public Transform kameraObiekt;                   //Kamera gry do precyzyjniejszego sterowania
    public Transform swiat;                          //Pierwszy poziom terenu
    public Transform zlodzieje;                      //Obiekty odpowiedzialne za resport zlodziei
    public GameObject[] budynki;                     //Budynki dostępne do budowy
    public Sprite[] ikonki;                          //Ikonki dostępnych surowców
    public CPU cpu;                                  //Skrypt odpowiedzialny za sterowanie graczami komputerowymi
    public Stonka stonka;                            //Skrypt odpowiedzialny za poszukiwanie akcji dla gracza komputerowego

    public string[] budynkiGracza;                   //Lista wybudowanyxch budynków dla gracza
    public string[] budynkiGraczaPozycje;            //Lista pozycji wybudowanych budynków dla gracza na świecie
    public int iloscGraczy;                          //Ilość graczy w grze
    public string[] kontraktyGracza;                 //Lista kontraktów dla gracza podjętych przez gracza
    public string[] terenGracza;                     //Lista terenów dla gracza odkrytych przez gracza
    public string[] terenChronionyGracza;            //Tereny chronione gracza odkryte przez zamek
    public string[] terenKoscielnyGracza;            //Tereny kościelne gracza odkryte przez kościół
    public int[] typGracza;                          //Typ gracza, 0 - lokalny, reszta - CPU. 
    /// <summary>
    /// Column indices are zero-based: 0 to 4 hold resources, 5 the storage capacity that
    /// DodawanieSurowcow fills up to, and 6 the amount that ZrealizujKontrakt compares against cel;
    /// Start gives 3 of each resource, a capacity of 20 and 0 in column 6.
    /// </summary>
    public int[,] surowceGracza;                     //Ilosć posiadanych surowców dla gracza (1-5), miejsce w magazynie (6), sumaryczna wartość surowców (7)

    /// <summary>
    /// Rows are building ids in the order of nazwaBudowli and columns are resources 0 to 4;
    /// ClickPole subtracts a whole row and PrzygotujOknoBudowy shows it, e.g. a Warehouse (row 5)
    /// costs 1 of resource 1 and 2 of resource 3.
    /// </summary>
    public int[,] cennik = new int[8, 5] { { 1, 2, 0, 2, 0 }, { 1, 0, 0, 3, 1 }, { 1, 0, 0, 2, 0 }, { 1, 2, 0, 0, 1 }, { 2, 1, 0, 4, 0 }, { 0, 1, 0, 2, 0 }, { 3, 0, 0, 2, 5 }, { 3, 2, 0, 2, 4 } };
    public int cel;                                  //Cel do uzyskania przez gracza

    public string kontrakty;                         //Piełna lista kontraktów dla wszytkich graczy
    public float limitX;                             //Limit odległości kamery X
    public float limitY;                             //Limit odległości kamery Y
    public string zlodziejePozycja;                  //Pozycja złodzieja na terenie
    private bool podjetoKontrakt;                    //Informacja, czy został podjęty kontrakt
    private bool lokalnyGracz = true;                //Informacja, czy gracz jest sterowany lokalnie 
    private int tura;                                //Aktualny numer tury
    private int noweKontrakty;                       //Co ile tur powinny pojawić się nowe kontrakty
    public bool wygrana;                             //Określenie, czy gra została wygrana
    private bool aktualizujPolaKoscielne;            //Obszary kościelne powinny zostać odświeżone
    public bool poczatekGry = true;                  //Identyfikacja, czy gra nie przechodzi obecnie przez początek
    public int aktualnyGracz = -1;                   //Aktualny gracz zakreslający początkowy obszar swojego wpływu
    private float dpi;                               //Uwzględnienie gęstości rozdzielczości przy ruchu kamerą
    public int idBuynek;                             //ID budynku do wybudowania w akcji wybudowania
    private int idDotyk = 1;                         //ID dotyku do określenia jakie operacje kamerą są dostępne
    private int okres;                               //Okres czasu do wykonania ponownego sterowania kamerą (gdy poziom za bardzo schodzi i obraz się "rozciąga")
    private int stareOkno;                           //Stare okno do obsługi odświeżania okna głównego i odświeżenia danych
    private float kameraRozmiar = 5f;                //Rozmiar kamery gry, udostepnia zmiane ogniskowej obszaru gry
    private bool startGry = true;                    //Informacja, czy aktualny gracz rozpoczął grę. Odpowiednia obsługa procedur dla pierwszych dwóch tur
    private Image staryObraz;                        //Stary obraz do obsługi odświeżania efektów po najechaniu kursorem myszy
    private string[] nazwaBudowli = new string[] { "Farm", "Brickyard", "Gravel Mine", "Lumber Mill", "Stone Mine", "Warehouse", "Castle", "Church" };

    void Start()
    {
        // dpi is 1 on a 306 dpi screen and grows on lower densities, e.g. 153 dpi gives 2;
        // RuchKamera uses it as the minimum drag in pixels and as a pan and zoom factor. Unity
        // reports 0 when the density is unknown, which falls back to 1 and avoids a division by
        // zero.
        if (Screen.dpi != 0)          //Obliczenie gęstości rozdzielczości
            dpi = 306 / Screen.dpi;
        else
            dpi = 1;

        iloscGraczy = MenuGlowne.iloscGraczy;          //Ustawienia wybrane w menu głównym
        typGracza = MenuGlowne.typGracza;
        cel = MenuGlowne.cel;
        budynkiGracza = new string[iloscGraczy];
        budynkiGraczaPozycje = new string[iloscGraczy];
        kontraktyGracza = new string[iloscGraczy];
        terenGracza = new string[iloscGraczy];
        terenChronionyGracza = new string[iloscGraczy];
        terenKoscielnyGracza = new string[iloscGraczy];
        surowceGracza = new int[iloscGraczy, 7];
        for (int pp = 0; pp < iloscGraczy; pp++)
        {
            // The lists start empty rather than null because the code later appends to them,
            // splits them and searches them without null checks.
            budynkiGracza[pp] = budynkiGraczaPozycje[pp] = kontraktyGracza[pp] = string.Empty;
            terenGracza[pp] = terenChronionyGracza[pp] = terenKoscielnyGracza[pp] = string.Empty;
            for (int ppp = 0; ppp < 5; ppp++)          //Surowce startowe i miejsce w magazynie
                surowceGracza[pp, ppp] = 3;
            surowceGracza[pp, 5] = 20;
        }

        // The grid must reach cpu before the first turn, since RozpocznijNowaTure can at once ask
        // cpu to choose start positions when player 0 is not local.
        UstawSwiatCpu();
        RozpocznijNowaTure(true);
    }

    private void UstawSwiatCpu()          //Przekazanie świata graczowi komputerowemu jako siatki heksów o podwójnej szerokości
    {
        int dlugosc = swiat.childCount;
        // wysokoscRzedu is the vertical spacing of hex rows with unit spacing along a row, about
        // 0.866; the minimum x and y over all fields make every index start at 0, and swiat needs
        // at least one child.
        float wysokoscRzedu = Mathf.Sqrt(3) / 2, minX = swiat.GetChild(0).position.x, minY = swiat.GetChild(0).position.y;
        for (int pp = 1; pp < dlugosc; pp++)
        {
            minX = Mathf.Min(minX, swiat.GetChild(pp).position.x);
            minY = Mathf.Min(minY, swiat.GetChild(pp).position.y);
        }
        // Sąsiedzi w rzędzie leżą o 1 pole, czyli 2 kolumny siatki, a rzędy są przesunięte o pół pola.
        int[] kolumna = new int[dlugosc], rzad = new int[dlugosc];
        for (int pp = 0; pp < dlugosc; pp++)
        {
            // Example: a field at minX + 1.5 and minY + 0.866 lands in column 3, row 1. Two fields
            // rounding to the same cell leave only the later one in the grid, and cells with no
            // field stay null.
            kolumna[pp] = Mathf.RoundToInt((swiat.GetChild(pp).position.x - minX) * 2);
            rzad[pp] = Mathf.RoundToInt((swiat.GetChild(pp).position.y - minY) / wysokoscRzedu);
            // The grid size only grows from the values cpu already holds, to one past the largest
            // index found.
            cpu.swiatSzerokosc = Mathf.Max(cpu.swiatSzerokosc, kolumna[pp] + 1);
            cpu.swiatWysokosc = Mathf.Max(cpu.swiatWysokosc, rzad[pp] + 1);
        }
        cpu.swiat = new Pole[cpu.swiatSzerokosc, cpu.swiatWysokosc];
        for (int pp = 0; pp < dlugosc; pp++)
            cpu.swiat[kolumna[pp], rzad[pp]] = swiat.GetChild(pp).GetComponent<Pole>();
        cpu.swiatIloscPol = dlugosc;
        cpu.iloscGraczy = iloscGraczy;
    }

    /// <summary>
    /// Runs the start-position phase, one player per call: aktualnyGracz starts at -1, so the first
    /// call picks player 0. When every player has picked, poczatekGry is cleared before
    /// RozpocznijNowaTure(true) is called, so that call starts player 0's first normal turn instead
    /// of coming back here.
    /// </summary>
    private void PoczatekGry()
    {
        // The previous player's picking screen is closed first, resetting the territory colouring
        // and showing window 0 before the next player's screen opens.
        if (stareOkno == 6)
        {
            PrzywrocKolory();
            NoweOkno(0);
        }

        if (iloscGraczy == ++aktualnyGracz)
        {
            poczatekGry = false;
            aktualnyGracz = 0;
            RozpocznijNowaTure(true);
            Destroy(okno[6]);
        }
        else
        {
            // A local player gets the fields coloured by territory and window 6, where ClickPole
            // routes clicks to PoczatekGryWybieranie; a CPU player gets the same window while cpu
            // chooses.
            if (typGracza[aktualnyGracz] == 0)
            {
                ZmienKolorPol();
                NoweOkno(6);
            }
            else
            {
                NoweOkno(6);
                cpu.WybierzPozycjeStartowe();
            }
        }
    }

    /// <summary>
    /// With start false the turn passes to the next player, wrapping to player 0 and counting a new
    /// round, then thieves move and income is added for the incoming player; with start true the
    /// current player keeps the turn and only the thieves move.
    /// </summary>
    public void RozpocznijNowaTure(bool start)
    {
        // This runs before any change of player, so the area rebuilt is the outgoing player's:
        // once a raid has set aktualizujPolaKoscielne, the church area is recomputed from the
        // stored building lists, undoing the turn-only removal made in PrzemiescZlodzieji.
        if (lokalnyGracz && aktualizujPolaKoscielne)
            terenKoscielnyGracza[aktualnyGracz] = ZamianaPolKosciola(ZwrocIdPolBudynkow(budynkiGracza[aktualnyGracz], budynkiGraczaPozycje[aktualnyGracz], '7'));        //Aktualizacja pól kościelnych

        if (poczatekGry)
            PoczatekGry();
        else
        {
            podjetoKontrakt = false;
            if (!start)                        //Kolejka dla typowej rundy
            {
                // tura counts full rounds; startGry stays true only through the first round and is
                // passed on to cpu.
                if (++aktualnyGracz >= iloscGraczy)
                {
                    aktualnyGracz = 0;
                    tura++;
                    startGry = false;
                }
                // Thieves move before DodajSurowce so that the fields they stand on this turn
                // already give no income.
                PrzemiescZlodzieji();
                DodajSurowce();
            }
            else
                PrzemiescZlodzieji();          //Kolejka dla pierwszej tury


            // With n = noweKontrakty, starting at 0, new offers appear in round 2n on player n
            // modulo iloscGraczy. Example with 2 players: round 0 on player 0, round 2 on player
            // 1, round 4 on player 0.
            if (tura == noweKontrakty * 2 && aktualnyGracz == noweKontrakty % iloscGraczy)
            {
                LosujNoweKontrakty();
                Komunikat(komunikat, "There are new tasks avalaible");
                noweKontrakty++;
            }

            // A local player's contracts age by one turn, and the build and contract windows are
            // rebuilt from the current stock before the turn message is shown.
            if (typGracza[aktualnyGracz] == 0)                   //Metoda przetwarzająca sterowanie graczem lokalnym=
            {
                if (stareOkno != 0)
                    NoweOkno(0);
                if (lokalnyGracz)
                {
                    SprawdzStanKontraktu();
                    PrzygotujOknoBudowy();
                    PrzygotujKontrakty();
                    stonka.Pokaz();
                }
                lokalnyGracz = true;
                AktualizujInterfejs();
                Komunikat(duzyKomunikat, "Player " + (aktualnyGracz + 1) + ",\nIt's your turn!");
            }
            else                                                //Metoda przetwarzająca informacje o graczu komputerowym
                cpu.PrzygotowywanieDecyzji(startGry);
        }
    }

    private void DodajSurowce()          //Dodawanie surowców do posiadanych z wybudowanych budynków
    {
        // Income starts from the current total of resources 0 to 4, so the storage check in
        // DodawanieSurowcow counts what the player already holds.
        int ilosc = WyliczIloscSurowcow();
        string[] pozycja = budynkiGraczaPozycje[aktualnyGracz].Split(';');
        ilosc = DodawanieSurowcow(pozycja, budynkiGracza[aktualnyGracz].ToCharArray(), ilosc, false, Vector2.zero);
    }

    /// <summary>
    /// Walks the digit string in step with the position list, one building each. A building on a
    /// field listed in zlodziejePozycja gives nothing. Otherwise the free space is capacity minus
    /// the running total, and once it reaches 0 the whole walk stops. Example: capacity 20 and 19
    /// held give reszta 1, so even a church field adds only 1, and the next building ends the walk.
    /// Returns the new total.
    /// </summary>
    private int DodawanieSurowcow(string[] pozycja, char[] znaki, int ilosc, bool rekurencja, Vector2 punkt)      //Metoda dodająca surowce z budynków z uwzględnieniem określonych czynników
    {
        int pp = 0;
        foreach (char znak in znaki)
        {
            // Field ids are wrapped in ';' on both sides so that Contains matches whole ids only.
            // Without them, ";1;" would also match inside "12". The lists are kept as "a;b;", so
            // they get a leading ';' here.
            string dana = ";" + pozycja[pp++] + ";";
            if ((";" + zlodziejePozycja).Contains(dana))
                Komunikat(komunikat, "Robbed by barbarians!");
            else
            {
                int reszta = surowceGracza[aktualnyGracz, 5] - ilosc;
                if (reszta <= 0)
                {
                    Komunikat(komunikat, "Not enough space!");
                    break;
                }

                // Subtracting the character code 48 ('0') gives the building id; Warehouse, Castle
                // and Church (5 to 7) produce nothing, while 0 to 4 feed the resource column of
                // the same number.
                int wartosc = znak - 48;
                if (wartosc >= 5)
                    continue;

                int przyrost = 1;
                if ((";" + terenKoscielnyGracza[aktualnyGracz]).Contains(dana) && reszta > 1)
                    przyrost = 2;

                surowceGracza[aktualnyGracz, wartosc] += przyrost;
                ilosc += przyrost;
            }
        }
        return ilosc;
    }

    /// <summary>
    /// Sums resource columns 0 to 4, the amount held against the capacity in column 5.
    /// </summary>
    private int WyliczIloscSurowcow()
    {
        int wartosc = 0;
        for (int pp = 0; pp < 5; pp++)
        {
            wartosc += surowceGracza[aktualnyGracz, pp];
        }
        return wartosc;
    }

    /// <summary>
    /// Writes the current player's numbers into seven texts: 0 to 4 each resource, 5 the total over
    /// the capacity, 6 column 6 over cel. Example: 3 of each with a capacity of 20 shows 15/20. The
    /// loop leaves pp at 5, and the two post-increments step it through 5 and 6.
    /// </summary>
    private void AktualizujInterfejs()
    {
        if (!lokalnyGracz)
            return;
        int suma = 0, pp;
        for (pp = 0; pp < 5; pp++)
        {
            surowceTekst[pp].text = surowceGracza[aktualnyGracz, pp].ToString();
            suma += surowceGracza[aktualnyGracz, pp];
        }
        surowceTekst[pp].text = suma + "/" + surowceGracza[aktualnyGracz, pp++];
        surowceTekst[pp].text = surowceGracza[aktualnyGracz, pp++] + "/" + cel;
    }

    /// <summary>
    /// The list starts with ';', so its first element is empty and p starts at 1. Each entry's turn
    /// count drops by one and the entry is removed at 0: "3:…" becomes "2:…", while "1:…"
    /// disappears. The other fields are copied as they are, so every entry needs all six.
    /// </summary>
    private void SprawdzStanKontraktu()      //Sprawdzenie, czy kontrakty gracza nie straciły swojej ważności
    {
        string[] nowa = kontraktyGracza[aktualnyGracz].Split(';');
        string nowyKontrakt = string.Empty;
        for (int pp = nowa.Length, p = 1; p < pp; p++)
        {
            string[] czlon = nowa[p].Split(':');
            int nowaWartosc = int.Parse(czlon[0]);
            if (--nowaWartosc <= 0)
                continue;
            nowyKontrakt += ";" + nowaWartosc + ":" + czlon[1] + ":" + czlon[2] + ":" + czlon[3] + ":" + czlon[4] + ":" + czlon[5];
        }
        kontraktyGracza[aktualnyGracz] = nowyKontrakt;
    }

    /// <summary>
    /// Each thief goes to a random field that is neither in the current player's castle area nor
    /// taken by an earlier thief, since each chosen index joins the same list. After about a
    /// thousand rejected draws the thief is parked at (100, 100, 100) for the turn. Only the
    /// current player's buildings are checked against the new positions.
    /// </summary>
    private void PrzemiescZlodzieji()     //Przemieszczenie złodziei i odczytanie skutków złodziejskiego działania
    {
        int dlugosc = swiat.childCount;
        zlodziejePozycja = string.Empty;
        string[] pozycja = budynkiGraczaPozycje[aktualnyGracz].Split(';');
        string poz = budynkiGraczaPozycje[aktualnyGracz];
        string znaki = budynkiGracza[aktualnyGracz];        
        List<int> chroniony = new List<int>();
        // The list ends with ';', so its last element is empty and is not parsed.
        string[] chronione = terenChronionyGracza[aktualnyGracz].Split(';');
        for(int ii=0; ii<chronione.Length-1; ii++)
        {
            chroniony.Add(int.Parse(chronione[ii]));
        }        
        for (int pp = 0; pp < zlodzieje.childCount; pp++)
        {
            int liczba;
            int zabezpieczenie = 0;
            while(true)
            {
                bool aktywny = false;
                liczba = Random.Range(0, dlugosc);
                foreach (int ppp in chroniony)
                {
                    if (ppp == liczba)
                    {
                        aktywny = true;
                        break;
                    }
                }
                if (!aktywny)
                    break;
                if (zabezpieczenie++ >= 1000)
                    break;
            }

            if (zabezpieczenie >= 1000)
            {
                zlodzieje.GetChild(pp).position = Vector3.one * 100;
                continue;
            }
            // Adding the chosen field keeps the next thieves off it.
            chroniony.Add(liczba);

            Transform teren = swiat.GetChild(liczba);
            string obecna = teren.name;
            // zlodziejePozycja holds ';'-terminated field names, which DodawanieSurowcow matches
            // against building positions.
            zlodziejePozycja += obecna + ";";
            zlodzieje.GetChild(pp).position = teren.position;

            // przesuniecie is the character offset of pozycja[i] inside poz, where each entry
            // takes its length plus its ';'; in "12;7;" the entry "7" starts at 3.
            int przesuniecie = 0;
            for (int i = 0; i < pozycja.Length; i++)        //Iteracja po wybudowanych "budynkach"
            {
                int dlugoscBudynku = pozycja[i].Length + 1;
                if (pozycja[i] == obecna)
                {
                    char budynek = znaki[i];
                    // A thief on a Warehouse takes one unit from the player's largest stock.
                    if (budynek == '5')
                        OkradnijMagazyn();
                    else if (budynek == '7')
                    {
                        // A raided church loses its area for this turn: it is removed from the local
                        // copies only, and stepping i back keeps the digit string and the position
                        // list aligned. RozpocznijNowaTure works the area out again from the stored
                        // lists when the turn ends.
                        znaki = znaki.Remove(i--, 1);
                        poz = poz.Remove(przesuniecie, dlugoscBudynku);
                        pozycja = poz.Split(';');
                        aktualizujPolaKoscielne = true;
                    }
                }
                przesuniecie += dlugoscBudynku;
            }
        }

        if (aktualizujPolaKoscielne)
            terenKoscielnyGracza[aktualnyGracz] = ZamianaPolKosciola(ZwrocIdPolBudynkow(znaki, poz, '7'));        //Aktualizacja pól kościelnych
    }

    /// <summary>
    /// Takes one unit from the largest of resources 0 to 4; on ties the lowest index loses, since
    /// only a strictly larger value replaces it. Example: 3, 5, 5, 1, 0 loses one from index 1.
    /// Nothing is taken when all are 0.
    /// </summary>
    private void OkradnijMagazyn()      //Okradnięcie magazynu
    {
        int polozenie = 0, wartosc = surowceGracza[aktualnyGracz, polozenie];
        for (int pp = 1; pp < 5; pp++)
        {
            if (wartosc < surowceGracza[aktualnyGracz, pp])
            {
                wartosc = surowceGracza[aktualnyGracz, pp];
                polozenie = pp;
            }
        }
        if(wartosc>0)
            surowceGracza[aktualnyGracz, polozenie]--;
    }

    /// <summary>
    /// Returns, ';'-terminated, the positions of the buildings whose digit equals typ, pairing
    /// digit k with position k. Example: znaki "071", dane "5;9;12;" and typ '7' give "9;".
    /// </summary>
    private string ZwrocIdPolBudynkow(string znaki, string dane, char typ)       //Zwrócenie ID pól na których wybudowane są budynki
    {
        string id = string.Empty;
        int ppp = 0;
        string[] lista = dane.Split(';');
        foreach (char znak in znaki.ToCharArray())
        {
            if (znak == typ)
            {
                id += lista[ppp] + ";";
            }
            ppp++;
        }
        return id;
    }

    /// <summary>
    /// Parses each entry as a child index of swiat and returns, as a ';'-terminated index list,
    /// every field closer than 1.5 units to any of those fields, the church fields included. An
    /// empty input gives no centres and so an empty area.
    /// </summary>
    private string ZamianaPolKosciola(string koscioly)       //Zamiana obszarów kościelnych
    {
        int dlugosc = swiat.childCount;
        string[] czlony = koscioly.Split(';');
        Vector2[] kosciol = new Vector2[czlony.Length - 1];
        for (int ii = 0; ii < czlony.Length - 1; ii++)
            kosciol[ii] = swiat.GetChild(int.Parse(czlony[ii])).position;
        koscioly = string.Empty;
        for (int pp = 0; pp < dlugosc; pp++)
        {
            Vector2 nastepny = swiat.GetChild(pp).position;
            bool dodaj = false;
            foreach (Vector2 obecny in kosciol)
            {
                if (Vector2.Distance(obecny, nastepny) < 1.5f)
                {
                    dodaj = true;
                    break;
                }
            }
            if (dodaj)
            {
                koscioly += pp + ";";
            }
        }
        return koscioly;
    }

    /// <summary>
    /// Builds result window 5: row child 2 is a template cloned once per extra player, each 0.7
    /// units lower, and rows from child 2 on get each player's number and column 6. Setting wygrana
    /// makes Update return early, ending Escape and camera input.
    /// </summary>
    private void Wygrana()          //Wyłonienie zwycięzcy
    {
        wygrana = true;
        Transform uklad = okno[5].transform;
        Transform gracz = uklad.GetChild(2);
        for (int pp = 1; pp < iloscGraczy; pp++)
        {
            Transform nastepny = Instantiate(gracz);
            nastepny.SetParent(uklad);
            nastepny.position = gracz.position - new Vector3(0, pp * 0.7f, 0);
        }

        for (int pp = 0; pp < iloscGraczy; pp++)
        {
            gracz = uklad.GetChild(pp + 2);
            gracz.GetChild(0).GetComponent<Text>().text = "Player " + (pp + 1) + ":";
            gracz.GetChild(1).GetComponent<Text>().text = surowceGracza[pp, 6].ToString();
        }

        uklad.GetChild(0).GetComponent<Text>().text = "Player " + (aktualnyGracz + 1) + " has won!";
        NoweOkno(5);
    }

    /*Losowanie nowych kontraktów dla początku tury. 
      Odpowiednia kolejność pól w kontrakcie:
      Czas do danej tury;
      Ilość zdobywanego surowca;
      Cena danego złota;
      Cena do zapłacenia;
      Id surowca zdobywanego;
      Id surowca do zapłacenia.*/

    private void LosujNoweKontrakty()
    {
        kontrakty = string.Empty;
        for (int pp = 0; pp < 6; pp++)
        {
            // pp / 3 is integer division, so baza is 0 for the first three offers and, after
            // Clamp01 turns 3 into 1, 1 for the last three.
            int baza = (int)Mathf.Clamp01(pp / 3 * 3);
            // With baza 0 this is 6, so the first three offers use column 6, the one compared
            // against cel; with baza 1 it is one of 1 to 4.
            int surowiecDoZaplaty = 6 - Random.Range(2, 6) * baza;
            int surowiecDoZdobycia;
            // Redraws until the two resource ids differ; when the other id is 6 the first draw
            // always ends the loop.
            do
            {
                surowiecDoZdobycia = Random.Range(0, 5);
            }
            while (surowiecDoZdobycia == surowiecDoZaplaty);                
            // Ranges from 5 to 11, lowered by 2 for the last three offers.
            int cenaDoZaplaty = Random.Range(5, 12) - baza * 2;
            int ilosc = Random.Range(2, 6);
            // Mathf.Round returns a float, so the float Random.Range is used, inclusive at both
            // ends, and the cast truncates. Example: a cost of 8 gives Round(2.67) = 3, so 1 to 3
            // turns (3 only on the exact maximum), plus 2 for the last three offers; cenaDlaGracza
            // is then 3.
            int tura = (int)Random.Range(1, Mathf.Round(cenaDoZaplaty / 3f)) + baza * 2;
            int cenaDlaGracza = (int)Mathf.Round(cenaDoZaplaty / 3f);
            // The field order is the one in the comment above, as the readers index it.
            kontrakty += ";" + tura + ":" + ilosc + ":" + cenaDlaGracza + ":" + cenaDoZaplaty + ":" + surowiecDoZdobycia + ":" + surowiecDoZaplaty;
        }
    }

    /// <summary>
    /// Rebuilds the contract panel with child 0 as a template: stale cards are destroyed, shared
    /// offers go in the column at x 4.5 and the player's own contracts at x -4.5, and the template
    /// is hidden again. RozpocznijAkcjeKontrakt tells the columns apart by the sign of that x.
    /// </summary>
    private void PrzygotujKontrakty()          //Przygotowanie paska z podjętymi kontraktami i przed podjęciem
    {
        Transform ukladPionowy = okno[4].transform.GetChild(0);
        for (int pp = 1; pp < ukladPionowy.childCount; pp++)
        {
            Destroy(ukladPionowy.GetChild(pp).gameObject);
        }
        GameObject dziecko = ukladPionowy.GetChild(0).gameObject;
        dziecko.SetActive(true);
        StworzKontrakt(kontrakty, false, 4.5f, ukladPionowy, dziecko);
        StworzKontrakt(kontraktyGracza[aktualnyGracz], true, -4.5f, ukladPionowy, dziecko);
        dziecko.SetActive(false);
    }

    /// <summary>
    /// Makes one card per entry, skipping the split's empty first element; the index pp becomes the
    /// action button's name, the same index ZrealizujKontrakt and PrzyjmijKontrakt split out again.
    /// start centres the column: 3 entries give 4 elements, start 1.6, and cards at 0.4, -0.8 and
    /// -2.0.
    /// </summary>
    private void StworzKontrakt(string kontrakt, bool gracza, float x, Transform rodzic, GameObject dziecko)       //Stworzenie kontraktu w układzie pionowym
    {
        string[] czlony = kontrakt.Split(';');
        int dlugosc = czlony.Length;
        float start = dlugosc / 2f - 0.4f;
        for (int pp = 1; pp < dlugosc; pp++)
        {
            bool ukonczony = false;
            int[] wartosci = Funkcje.ZwrocTabliceINT(czlony[pp].Split(':'), 0);
            Transform kontraktObiekt = Instantiate(dziecko).transform;
            kontraktObiekt.SetParent(rodzic);
            kontraktObiekt.localPosition = new Vector2(x, start - pp * 1.2f);
            Transform wnetrze = kontraktObiekt.GetChild(0);
            for (int p = 0; p < 4; p++)
            {
                Text tekst = wnetrze.GetChild(p).GetComponent<Text>();
                tekst.text = wartosci[p].ToString();
                if (gracza)
                {
                    // On the player's own cards a remaining turn count of 1 is shown in red, and
                    // the take-up cost at index 2 is removed.
                    if (p == 0 && wartosci[p] == 1)
                        tekst.color = Color.red;
                    if (p == 2)
                        Destroy(tekst.gameObject);
                }

                // && binds tighter than ||, so index 2 is checked on every card and index 3 only
                // on own cards, each against the stock of resource wartosci[4], the one both
                // actions take from. A shortfall sets ukonczony, which removes the action button,
                // so a local player cannot start an action the stock does not cover.
                if (p == 2 || p == 3 && gracza)
                {
                    if (surowceGracza[aktualnyGracz, wartosci[4]] < wartosci[p])
                    {
                        ukonczony = true;
                        tekst.color = Color.red;
                    }
                }
            }

            wnetrze.GetChild(4).GetComponent<Image>().sprite = ikonki[wartosci[5]];
            if (gracza)
            {
                Destroy(wnetrze.GetChild(5).gameObject);
                Destroy(kontraktObiekt.GetChild(2).GetChild(2).gameObject);
            }
            else        //Dla gracza ta ikona nie jest wymagana
                wnetrze.GetChild(5).GetComponent<Image>().sprite = ikonki[wartosci[4]];
            wnetrze.GetChild(6).GetComponent<Image>().sprite = ikonki[wartosci[4]];
            if (ukonczony)
                Destroy(kontraktObiekt.GetChild(1).gameObject);
            else
            {
                wnetrze = kontraktObiekt.GetChild(1);
                wnetrze.name = pp.ToString();           //Identyfikacja jaki kontrakt został naciśniety
                if (gracza)
                    wnetrze.GetComponentInChildren<Text>().text = "Run";
            }
        }
    }

    /// <summary>
    /// obiekt is the card's button, so its parent is the card, placed at x 4.5 for an offer and
    /// -4.5 for an own contract. Both panels are rebuilt afterwards, since the action changes the
    /// stock and renumbers a list.
    /// </summary>
    public void RozpocznijAkcjeKontrakt(Transform obiekt)     //Rozpoczęcie akcji kontraktu
    {
        int id = int.Parse(obiekt.name);
        if (obiekt.parent.localPosition.x > 0)
            PrzyjmijKontrakt(id);
        else
            ZrealizujKontrakt(id);
        PrzygotujKontrakty();
        PrzygotujOknoBudowy();
    }

    /// <summary>
    /// id indexes the split with its empty first element, as numbered by StworzKontrakt, and the
    /// local kontrakty here is the player's list, not the shared field. Resource index 5 gains the
    /// amount at index 1 and resource index 4 pays index 3; for the first three offers of a draw
    /// index 5 is column 6, hence the win check right after.
    /// </summary>
    public void ZrealizujKontrakt(int id)           //Realizacja kontraktu
    {
        string[] kontrakty = kontraktyGracza[aktualnyGracz].Split(';');
        string kontrakt = kontrakty[id];
        int[] wartosci = Funkcje.ZwrocTabliceINT(kontrakt.Split(':'), 0);
        surowceGracza[aktualnyGracz, wartosci[5]] += wartosci[1];
        surowceGracza[aktualnyGracz, wartosci[4]] -= wartosci[3];

        kontraktyGracza[aktualnyGracz] = UsunKontraktZListy(kontrakty, id);

        if (surowceGracza[aktualnyGracz, 6] >= cel)
            Wygrana();

        AktualizujInterfejs();
        PrzygotujOknoBudowy();
    }

    /// <summary>
    /// Allows one take-up per turn, reset by RozpocznijNowaTure, and at most four held contracts:
    /// four entries split into five elements, so a fifth is refused. The local kontrakty is the
    /// player's list, while this.kontrakty is the shared offer list. The offer's index 2 cost is
    /// paid from resource index 4, and the entry moves from the shared list to the player's, so no
    /// other player can take it.
    /// </summary>
    public void PrzyjmijKontrakt(int id)        //Podjęcie kontraktu
    {
        if (podjetoKontrakt)
        {
            Komunikat(komunikat, "Only one contract per turn");
            return;
        }
        string kontrakty = kontraktyGracza[aktualnyGracz];
        if (kontrakty.Split(';').Length > 4)
        {
            Komunikat(komunikat, "Limit reached");
            return;
        }
        string[] wszystkie = this.kontrakty.Split(';');
        string kontrakt = wszystkie[id];
        int[] wartosci = Funkcje.ZwrocTabliceINT(kontrakt.Split(':'), 0);
        surowceGracza[aktualnyGracz, wartosci[4]] -= wartosci[2];
        kontraktyGracza[aktualnyGracz] += ";" + wszystkie[id];
        this.kontrakty = UsunKontraktZListy(wszystkie, id);
        AktualizujInterfejs();
        podjetoKontrakt = true;
    }

    /// <summary>
    /// Rebuilds a ';'-led list without entry id; every later entry moves down one index, so buttons
    /// named with the old numbering must be rebuilt, as RozpocznijAkcjeKontrakt does.
    /// </summary>
    private string UsunKontraktZListy(string[] czlon, int id)           //Usunięcie kontraktu z listy
    {
        string nowyKontrakt = string.Empty;
        for (int pp = 1; pp < czlon.Length; pp++)
        {
            if (id != pp)
                nowyKontrakt += ";" + czlon[pp];
        }
        return nowyKontrakt;
    }

    /// <summary>
    /// Each player picks two spots, and every field within 1.5 units of the click that is not yet
    /// owned joins the territory. The window text doubles as the state: after the first pick it
    /// reads "One more" and the colours are redrawn; after the second it names the next player
    /// (aktualnyGracz + 2 is that player's one-based number), and RozpocznijNowaTure(true) goes
    /// back to PoczatekGry.
    /// </summary>
    public void PoczatekGryWybieranie(Vector2 pozycja)          //Rozpoczęcie wyboru miejsc startowych dla graczy
    {
        terenGracza[aktualnyGracz] += ZwrocIdTerenu(terenGracza[aktualnyGracz], pozycja, 1.5f);

        string jeszczeJedna = "One more";
        Text komunikat = okno[6].GetComponentInChildren<Text>();
        if (komunikat.text == jeszczeJedna)
        {
            komunikat.text = "Player " + (aktualnyGracz + 2) + " Choose start position";
            RozpocznijNowaTure(true);
        }
        else
        {
            komunikat.text = jeszczeJedna;
            ZmienKolorPol();
        }
    }

    /// <summary>
    /// Clicks act only in window 6, where they pick a start spot without further checks, and in
    /// window 3, the placement mode opened by RozpocznijUstawianieBudynku.
    /// </summary>
    public void ClickPole(Pole pole)             //Sterowanie kliknięciem na pole terenu
    {
        if (stareOkno == 6)
        {
            PoczatekGryWybieranie(pole.transform.position);
            return;
        }
        else if (stareOkno != 3)
            return;

        Budynek fabryka = budynki[idBuynek].GetComponent<Budynek>();
        // A field must be free and match the building's allowed world and resource type lists,
        // where an empty list allows any. A red channel of 0.4 is the grey ZmienKolorPol gives
        // fields that are neither owned nor in a church area. Cost is not checked here, because
        // PrzygotujOknoBudowy removes the build control of any building the player cannot afford.
        if (pole.zajety || !SprawdzPoprawnoscTerenu(fabryka.dozwolonySwiat, pole.swiat) || !SprawdzPoprawnoscTerenu(fabryka.dozwolonyTyp, pole.surowiec) || pole.GetComponent<Image>().color.r == 0.4f)
        {
            Komunikat(komunikat, "Can't build it here");
            return;
        }

        for (int iii = 0; iii < 5; iii++)           //Odjęcie surowców za wybudowany budynek
        {
            surowceGracza[aktualnyGracz, iii] -= cennik[idBuynek, iii];
        }
        AktualizujInterfejs();
        PrzygotujOknoBudowy();

        UstawBudynek(pole);
        NoweOkno(0);
    }

    public bool SprawdzPoprawnoscTerenu(int[] tablica, int id)             //Sprawdzenie, czy teren jest poprawny dla danego pola
    {
        if (tablica.Length == 0)
            return true;
        foreach (int i in tablica)
        {
            if (i == id)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Places a copy of the building prefab without its Budynek component, with a sprite loaded per
    /// player from Resources under Budynki/&lt;player&gt;/&lt;name&gt;. The digit and the field
    /// name are appended in step, the pairing DodawanieSurowcow and PrzemiescZlodzieji rely on, and
    /// the territory grows by the fields within 1.5 units not yet owned.
    /// </summary>
    public void UstawBudynek(Pole pole)        //Ustawienie budynku na terenie
    {
        pole.zajety = true;
        Transform budynekObiekt = Instantiate(budynki[idBuynek]).transform;
        Destroy(budynekObiekt.GetComponent<Budynek>());
        budynekObiekt.SetParent(budowle);
        budynekObiekt.localRotation = Quaternion.identity;
        Vector3 loc = pole.transform.position;
        budynekObiekt.position = loc;
        budynekObiekt.GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Budynki/" + aktualnyGracz + "/" + nazwaBudowli[idBuynek]);
        budynkiGracza[aktualnyGracz] += idBuynek;
        budynkiGraczaPozycje[aktualnyGracz] += pole.name + ";";
        terenGracza[aktualnyGracz] += ZwrocIdTerenu(terenGracza[aktualnyGracz], new Vector2(loc.x, loc.y), 1.5f);
        // Id 5 also indexes the capacity column, which gains 5 places; a Castle adds the fields
        // within 2.6 units to the area thieves avoid, and a Church adds the fields within 1.5
        // units to the area that yields double.
        if (idBuynek == 5)          //Ulepszenie magazynu
        {
            surowceGracza[aktualnyGracz, idBuynek] += 5;
            AktualizujInterfejs();
        }
        else if (idBuynek == 6)     //Ulepszenie zamku
            terenChronionyGracza[aktualnyGracz] += ZwrocIdTerenu(terenChronionyGracza[aktualnyGracz], new Vector2(loc.x, loc.y), 2.6f);
        else if (idBuynek == 7)     //Ulepszenie kościoła
            terenKoscielnyGracza[aktualnyGracz] += ZwrocIdTerenu(terenKoscielnyGracza[aktualnyGracz], new Vector2(loc.x, loc.y), 1.5f);
        // The contract cards are rebuilt because the cost just paid may change which contract
        // actions the stock covers.
        PrzygotujKontrakty();
    }

    /// <summary>
    /// Returns, ';'-terminated, the fields within odleglosc of pozycja that aktualne does not list
    /// yet, so callers can append the result without duplicates. Example: with aktualne "3;4;",
    /// field 4 is skipped but field 14 is not.
    /// </summary>
    private string ZwrocIdTerenu(string aktualne, Vector2 pozycja, float odleglosc)         //Zwrócenie pól z odległości od danej lokalizacji
    {
        string id = string.Empty;
        aktualne = ";" + aktualne;
        for (int iii = swiat.childCount, i = 0; i < iii; i++)
        {
            if (aktualne.Contains(";" + i + ";"))
                continue;
            if (Vector2.Distance(pozycja, swiat.GetChild(i).position) > odleglosc)
                continue;
            id += i + ";";
        }
        return id;
    }

    /// <summary>
    /// obiekt.name is the row number PrzygotujOknoBudowy gives each card's child 2; the fields are
    /// then coloured so that ClickPole can tell the fields outside the territory by their grey.
    /// </summary>
    public void RozpocznijUstawianieBudynku(Transform obiekt)         //Rozpoczęcie ustawiania budynku i przejście do odpowiedniego okna
    {
        idBuynek = int.Parse(obiekt.name);
        ZmienKolorPol();
        NoweOkno(3);
    }

    /// <summary>
    /// Flag 0 (grey) is for all remaining fields, 1 (white) for owned ones, 2 (green) for the
    /// castle area but only where already owned, and 3 for the church area, set last so it wins and
    /// marked even outside owned land. The colours stay until PrzywrocKolory, which NoweOkno calls
    /// when leaving window 3.
    /// </summary>
    private void ZmienKolorPol()            //Zmiana kolorystyki pól w celu identyfikacji całego terytorium
    {
        int dlugosc = swiat.childCount;
        Color[] kolor = new Color[] { new Color(0.4f, 0.4f, 0.4f, 1), Color.white, new Color(0.2f, 1, 0.2f, 1), new Color(0.6f, 1, 1, 1) };
        int[] flagi = new int[dlugosc];

        SprawdzCzyNalezy(";" + terenGracza[aktualnyGracz], dlugosc, flagi, 1);                              //Posiadane
        SprawdzCzyNalezyZamek(";" + terenChronionyGracza[aktualnyGracz], dlugosc, flagi, 2);                //Obszar bronionych
        SprawdzCzyNalezy(";" + terenKoscielnyGracza[aktualnyGracz], dlugosc, flagi, 3);                     //Obszary kościelne

        for (int iii = 0; iii < dlugosc; iii++)
        {
            swiat.GetChild(iii).GetComponent<Image>().color = kolor[flagi[iii]];
        }
    }

    /// <summary>
    /// Resets every Image under swiat to white, undoing ZmienKolorPol.
    /// </summary>
    private void PrzywrocKolory()
    {
        foreach (Image pole in swiat.GetComponentsInChildren<Image>())
        {
            pole.color = Color.white;
        }
    }

    private void SprawdzCzyNalezy(string teren, int ilosc, int[] kolor, int przyrost)
    {
        for (int ii = 0; ii < ilosc; ii++)
        {
            if (teren.Contains(";" + ii + ";"))
                kolor[ii] = przyrost;
        }
    }

    private void SprawdzCzyNalezyZamek(string teren, int ilosc, int[] kolor, int przyrost)
    {
        for (int ii = 0; ii < ilosc; ii++)
        {
            if (teren.Contains(";" + ii + ";") && kolor[ii] == 1)
                kolor[ii] = przyrost;
        }
    }

    /// <summary>
    /// Rebuilds the eight building cards at x -7 to 7 in steps of 2, with child 0 as a template.
    /// Each non-zero cost is listed downwards in steps of 0.5 and turns red when the player holds
    /// less. Example: a Castle, row 6 with costs 3, 0, 0, 2, 5, lists three entries at y 0, -0.5
    /// and -1. Child 2 is named with the row number that RozpocznijUstawianieBudynku parses, and it
    /// is removed when any cost falls short.
    /// </summary>
    private void PrzygotujOknoBudowy()              //Przygotowanie okna budowy z danymi z cennika
    {
        Transform ukladPoziomy = okno[2].transform;
        GameObject dziecko = ukladPoziomy.GetChild(0).gameObject;
        dziecko.SetActive(true);
        // Destroy only takes effect at the end of the frame, so the clones added below come after
        // the children being removed.
        for (int ii = 1; ii < ukladPoziomy.childCount; ii++)        //Usunięcie poprzednio dodanych elementów
        {
            Destroy(ukladPoziomy.GetChild(ii).gameObject);
        }

        for (int iii = 0; iii < 8; iii++)           //Dodanie nowych obiektów z danych
        {
            Transform budynek = Instantiate(dziecko).transform;
            budynek.SetParent(ukladPoziomy);
            budynek.localRotation = Quaternion.identity;
            budynek.localPosition = new Vector2(-7 + iii * 2, 0);
            budynek.name = nazwaBudowli[iii];
            budynek.GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Budynki/" + aktualnyGracz + "/" + nazwaBudowli[iii]);
            bool nieWybudowane = false;
            Transform startoweSurowce = budynek.GetChild(1);
            int pozycja = 0;
            for (int iiii = 0; iiii < 5; iiii++)            //Określenie startowej listy surowców potrzebnych do wybudowania budynku
            {
                Transform nowySurowiec = startoweSurowce.GetChild(iiii);
                if (cennik[iii, iiii] == 0)
                    Destroy(nowySurowiec.gameObject);
                else
                {
                    Text wartosc = nowySurowiec.GetComponentInChildren<Text>();
                    if (cennik[iii, iiii] > surowceGracza[aktualnyGracz, iiii])
                    {
                        wartosc.color = Color.red;
                        nieWybudowane = true;
                    }
                    wartosc.text = cennik[iii, iiii].ToString();
                    nowySurowiec.localPosition = new Vector2(0, -0.5f * pozycja++);
                }
            }
            startoweSurowce = budynek.GetChild(2);
            startoweSurowce.name = iii.ToString();
            if (nieWybudowane)
                Destroy(startoweSurowce.gameObject);
        }
        dziecko.SetActive(false);
    }

    /// <summary>
    /// stareOkno names the open window, which ClickPole, Update and Cofnij read. The old window is
    /// hidden only when it differs from the new one, leaving placement window 3 resets the
    /// territory colours, and the last hovered image is dimmed.
    /// </summary>
    public void NoweOkno(int id)
    {
        okno[id].SetActive(true);
        if (stareOkno != id)
            okno[stareOkno].SetActive(false);
        if (stareOkno == 3)
            PrzywrocKolory();
        stareOkno = id;
        if (staryObraz)
            Exit(staryObraz);
    }

    /// <summary>
    /// Lights the hovered image at full alpha and dims the previous one, so only one stays lit.
    /// </summary>
    public void Enter(Image obraz)
    {
        obraz.color = new Color(obraz.color.r, obraz.color.g, obraz.color.b, 1);
        if (staryObraz && staryObraz != obraz)
            Exit(staryObraz);
        staryObraz = obraz;
    }

    public void Exit(Image obraz)
    {
        obraz.color = new Color(obraz.color.r, obraz.color.g, obraz.color.b, 0.5882353f);
    }

    void Update()
    {
        // Camera control runs only in windows whose number is a multiple of 3, such as 0, 3 and 6.
        if (wygrana)
            return;
        if (Input.GetKeyDown(KeyCode.Escape))
            Cofnij();
        if (stareOkno % 3 == 0)
            RuchKamera();
    }

    /// <summary>
    /// Escape does nothing in the start phase; otherwise it returns to window 0, or from window 0
    /// opens window 7.
    /// </summary>
    private void Cofnij()
    {
        if (poczatekGry)
            return;
        if (stareOkno != 0)
            NoweOkno(0);
        else
            NoweOkno(7);
    }

    public void Wyjdz()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// One finger pans, two fingers zoom, and anything else reads the keyboard axes. idDotyk
    /// remembers the last gesture, and okres blocks a switch between one and two fingers for 10
    /// calls after a gesture, so a finger left after a pinch is not taken for a pan.
    /// </summary>
    private void RuchKamera()       //Sterowanie kamerę
    {
        int ilosc = Input.touchCount;
        if (ilosc == 1 && (idDotyk == 1 || okres <= 0))
        {
            Touch dotyk = Input.GetTouch(0);
            if (dotyk.phase == TouchPhase.Moved)
            {
                // Moves shorter than dpi pixels are ignored.
                if (dotyk.deltaPosition.magnitude > dpi)
                {
                    // The touch delta is scaled by frame time over touch time; a zero touch time
                    // gives NaN or infinity, which is replaced by 0.1, as is a zero ratio.
                    float czas = Time.deltaTime / dotyk.deltaTime;
                    if (czas == 0 || float.IsNaN(czas) || float.IsInfinity(czas))
                        czas = 0.1f;
                    Vector2 pozycja = dotyk.deltaPosition * czas;
                    // Pan speed follows the zoom: at size 5 it is 0.03 × dpi per pixel, at size 3
                    // it is 0.018 × dpi. Subtracting moves the camera against the finger.
                    float przyrost = 0.03f * dpi * kameraRozmiar / 5;
                    kameraObiekt.position -= pozycja.x * przyrost * Vector3.right + pozycja.y * przyrost * Vector3.up;
                    idDotyk = 1;
                    okres = 10;
                }
            }
        }
        else if (ilosc == 2 && (idDotyk == 2 || okres <= 0))
        {
            Touch dotyk0 = Input.GetTouch(0);
            Touch dotyk1 = Input.GetTouch(1);
            Vector3 pozycja0poprzednia = dotyk0.position - dotyk0.deltaPosition;
            Vector3 pozycja1poprzednia = dotyk1.position - dotyk1.deltaPosition;
            float poprzedniaWielkosc = (pozycja0poprzednia - pozycja1poprzednia).magnitude;
            float obecnaWielkosc = (dotyk0.position - dotyk1.position).magnitude;
            // Pinching in gives a positive change and a larger size, which zooms out; the size is
            // kept between 3 and 5, and kameraObiekt is scaled to size / 5, e.g. 0.8 at size 4.
            float zmianaWielkosci = poprzedniaWielkosc - obecnaWielkosc;
            kameraRozmiar = Mathf.Clamp(kameraRozmiar + zmianaWielkosci * 0.02f * dpi, 3, 5);
            kamera.orthographicSize = kameraRozmiar;
            kameraObiekt.localScale = Vector3.one * kameraRozmiar / 5;
            idDotyk = 2;
            okres = 10;
        }
        else
            kameraObiekt.position += new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")) * 0.5f;
        // Keeps the camera within ±limitX and ±limitY and fixed at z -10.
        kameraObiekt.position = new Vector3(Mathf.Clamp(kameraObiekt.position.x, -limitX, limitX), Mathf.Clamp(kameraObiekt.position.y, -limitY, limitY), -10);
        if (okres > 0)
            okres--;
    }

    private void Komunikat(Text tekst, string napis)
    {
        // Messages appear only while a local player is acting.
        if (typGracza[aktualnyGracz] == 0)
            StartCoroutine(KomunikatStart(tekst, napis));
    }

    /// <summary>
    /// Polls every fixed step until the text is empty, and drops the message if the same text is
    /// already on screen. It then shows the message at full alpha for 2 seconds and fades it with
    /// its outline over 50 fixed steps of 0.02 alpha. Finally it clears the text so the next
    /// waiting message can start.
    /// </summary>
    private IEnumerator KomunikatStart(Text tekst, string napis)
    {
        while (tekst.text != string.Empty)
        {
            if (tekst.text == napis)
                yield break;
            yield return new WaitForFixedUpdate();
        }
        Color kolor = tekst.color;
        kolor.a = 1;
        tekst.text = napis;
        tekst.color = kolor;
        Outline ramka = tekst.GetComponent<Outline>();
        ramka.effectColor = Color.black;
        yield return new WaitForSeconds(2);
        int i = 0;
        while (i < 50)
        {
            kolor.a -= 0.02f;
            tekst.color = kolor;
            ramka.effectColor = new Color(0, 0, 0, kolor.a);
            yield return new WaitForFixedUpdate();
            i++;
        }
        tekst.text = string.Empty;
    }
}
