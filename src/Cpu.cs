using UnityEngine;
using System.Collections.Generic;
using System;

using Random = UnityEngine.Random;

/// <summary>
/// Przeciwnik komputerowy
/// </summary>
public class CPU : MonoBehaviour {

    public Panel panel;

    // parametry z panelu
    public int iloscGraczy;
    public Vector2 srodkowaPozycja;
    public Pole[,] swiat;
    public int swiatIloscPol;
    public int swiatSzerokosc, swiatWysokosc;

    // stałe i zmienne wewnętrzne cpu
    int idGracza = -1; // ktora tura gracza i podmiana kontekstu
    /// <summary>
    /// Building ids in build order; the count of built ids is compared against this list as a
    /// prefix. Each id is a row of panel.cennik and an index into panel.budynki.
    /// </summary>
    int[] planBudowy = new int[] { 3, 1, 0, 3, 4, 2, 1, 3, 0, 2, 2, 4, 2, 3, 1 }; // optymalny porządek budynków

    /// <summary>
    /// Zmiana formy przechowania kontraktu na tablicę
    /// </summary>
    /// <param name="kontrakt">Kontrakt w postaci łańcucha znaków</param>
    /// <returns></returns>
    Kontrakt[] ZmienFormeKontraktu(string kontrakt) {

        // Element 0 is the text before the first ';' and is skipped, so an empty string gives zero
        // contracts. For example ";5:10:2:8:1:3" gives one contract with czas 5, nagroda 10,
        // zaliczka 2, zadanie 8, typZadania 1 and typNagrody 3.
        string[] kontrakty = kontrakt.Split(";"[0]);
        int n = kontrakty.Length;
        Kontrakt[] cpuKontrakty = new Kontrakt[n -= 1];

        int i = 0;
        for (int c = 1; c <= n; ++c) {

            int[] zbior = Funkcje.ZwrocTabliceINT(kontrakty[c].Split(":"[0]), 6);
            cpuKontrakty[i].czas = zbior[0];
            cpuKontrakty[i].nagroda = zbior[1];
            cpuKontrakty[i].zaliczka = zbior[2];
            cpuKontrakty[i].zadanie = zbior[3];
            cpuKontrakty[i].typZadania = zbior[4];
            cpuKontrakty[i++].typNagrody = zbior[5];
        }

        return cpuKontrakty;
    }


    /// <summary>
    /// Zmiana formy przechowania budynków na tablicę
    /// </summary>
    /// <param name="znaki">Budowle w postaci łańcucha znaków</param>
    /// <returns></returns>
    int[] ZmienFormeBudowli(string znaki) {
        int k = 0;
        int[] tablica = new int[znaki.Length];
        foreach (char znak in znaki)
            tablica[k++] = znak - 48;
        return tablica;
    }

    /// <summary>
    /// Wylicza tablicę określającą ilość wszystkich typów budynków
    /// </summary>
    /// <param name="budynki">Budynki w formie liczbowej</param>
    /// <returns></returns>
    int[] PoliczTypyBudynkow(int[] budynki) {
        // Building ids must be 0 to 7, otherwise the increment throws.
        int[] typyBudynku = new int[8];
        foreach (int budynek in budynki)
            typyBudynku[budynek]++;
        return typyBudynku;
    }

    /// <summary>
    /// Rozpoczęcie przygotowywania decyzji cpu.
    /// </summary>
    /// <param name="start">Czy to na początku gry</param>
	public void PrzygotowywanieDecyzji(bool start) {

        // The counter starts at -1, so the first call gives 0, then it cycles through 0 to
        // iloscGraczy - 1.
        idGracza = (int)Mathf.Repeat(idGracza + 1, iloscGraczy);

        Kontrakt[] wlasneKontrakty = ZmienFormeKontraktu(panel.kontraktyGracza[panel.aktualnyGracz]);
        Kontrakt[] kontrakty = ZmienFormeKontraktu(panel.kontrakty);

        int[] budynki = ZmienFormeBudowli(panel.budynkiGracza[panel.aktualnyGracz]);
        int[] typBudynku = PoliczTypyBudynkow(budynki);

        if (!start) {

            ZrealizujKontrakt(wlasneKontrakty);

            // True only when the accepted contract could be paid at once.
            if (RozpatrzKontrakty(kontrakty, typBudynku)) {
                // The panel's contract list changed when the new contract was accepted, so it
                // is parsed again before completion.
                wlasneKontrakty = ZmienFormeKontraktu(panel.kontraktyGracza[panel.aktualnyGracz]);
                ZrealizujKontrakt(wlasneKontrakty);
            }

            // If a paid contract wins the game, the method returns without starting a new turn.
            if (panel.wygrana) {
                panel.NoweOkno(5);
                return;
            }

            // Contracts completed or accepted above changed the panel's list, so building plans
            // with the fresh one.
            wlasneKontrakty = ZmienFormeKontraktu(panel.kontraktyGracza[panel.aktualnyGracz]);

        }
        
        // Each successful build changes the panel's building string, so it is parsed again before
        // the next attempt. The loop ends when nothing can be built.
        while (PlanowanieBudowy(budynki, wlasneKontrakty)) {

            budynki = ZmienFormeBudowli(panel.budynkiGracza[panel.aktualnyGracz]);
            typBudynku = PoliczTypyBudynkow(budynki);

        }

        panel.RozpocznijNowaTure(false);
	}

    /// <summary>
    /// Sprawdza czy cpu może zrealizować jakiś kontrakt i to realizuje.
    /// </summary>
    /// <param name="wlasneKontrakty"></param>
    void ZrealizujKontrakt(Kontrakt[] wlasneKontrakty) {

        // Contract numbers passed to the panel start at 1.
        int kontrakt = 1;
        foreach (Kontrakt aktKontrakt in wlasneKontrakty) {

            if (aktKontrakt.zadanie <= panel.surowceGracza[panel.aktualnyGracz, aktKontrakt.typZadania]) {

                panel.ZrealizujKontrakt(kontrakt);
                // Completing a contract changes the panel's list, so the fresh list is scanned
                // again and the old one is left.
                wlasneKontrakty = ZmienFormeKontraktu(panel.kontraktyGracza[panel.aktualnyGracz]);
                ZrealizujKontrakt(wlasneKontrakty);
                return;
            }
            kontrakt++;
        }
    }

    /// <summary>
    /// Sprawdza czy można dorzucić jakiś nowy kontrakt i to robi, jeżeli to zdąrzy przed końcem tury, albo wykona szybko, jeśli nie ma wystarczającej ilości surowca
    /// </summary>
    /// <param name="kontrakty"></param>
    /// <param name="typBudynku"></param>
    /// <returns>Czy kontrakt można zrealizować od razu</returns>
    bool RozpatrzKontrakty(Kontrakt[] kontrakty, int[] typBudynku) {

        float podobnePrzyjecieKontraktu = 1000f;
        int przyjetyKontrakt = -1;
        bool tuRobie = true;

        // Only the first three offered contracts are considered, and only those with typNagrody 6.
        for (int i = 0; i < 3; ++i)
            if (i < kontrakty.Length && kontrakty[i].typNagrody == 6) { // jeśli chcemy wypromować miasto nie rozpatrujemy innych kontraktów

                int rozliczeniaKontraktu = panel.surowceGracza[panel.aktualnyGracz, kontrakty[i].typZadania] - kontrakty[i].zadanie;
                
                // A contract is accepted when it can be paid now. Otherwise, while no payable-now
                // contract has been picked, it needs the advance in stock and a shortfall below
                // czas times the count of buildings with id typZadania. For example, with 8 in
                // stock and zadanie 20 the shortfall is 12; czas 5 with 3 such buildings gives 15,
                // so it passes.
                if (rozliczeniaKontraktu >= 0 || (tuRobie && -rozliczeniaKontraktu < kontrakty[i].czas * typBudynku[kontrakty[i].typZadania] && panel.surowceGracza[panel.aktualnyGracz, kontrakty[i].typZadania] >= kontrakty[i].zaliczka)) {

                    // The lowest zadanie/nagroda ratio wins. A nagroda of 0 gives infinity or NaN,
                    // so that contract is never picked.
                    if ((float)kontrakty[i].zadanie / kontrakty[i].nagroda < podobnePrzyjecieKontraktu) {  // im bardziej dopasowany kontrakt tym lepiej

                        if (rozliczeniaKontraktu >= 0) // jeżeli realizuje szybko to nie rób tego w tej turze
                            tuRobie = false;

                        podobnePrzyjecieKontraktu = (float)kontrakty[i].zadanie / kontrakty[i].nagroda;
                        przyjetyKontrakt = i;
                    }
                } 
            }

        if (przyjetyKontrakt >= 0) {

            panel.PrzyjmijKontrakt(przyjetyKontrakt + 1);
            // The panel takes a 1-based index.
            return !tuRobie;
        }
            
        return false;
    }

    /// <summary>
    /// Cpu planuje i rozpatruje możliwość budowania wg. ustalonej konwencji
    /// </summary>
    /// <param name="budynki"></param>
    /// <param name="wlasneKontrakty"></param>
    /// <returns></returns>
    bool PlanowanieBudowy(int[] budynki, Kontrakt[] wlasneKontrakty) {

        int iloscBudynkow = budynki.Length;
        bool mozliweBudowniczo = false;
        int id = 0, idPola = 0;

        if (iloscBudynkow < planBudowy.Length) { // jeżeli są jeszcze jakies budynki do planowania

            int poczatekBudowy = 0;

            // Counts how many existing buildings follow the plan from its start; planning resumes
            // at the first mismatch.
            for (; poczatekBudowy < iloscBudynkow; poczatekBudowy++)
                if (budynki[poczatekBudowy] != planBudowy[poczatekBudowy])
                    break;

            // Up to three plan steps are tried. Steps with no free field, or already covered by
            // the building count, widen the window by one; steps held back for contracts do not.
            int kolejnaProba = poczatekBudowy + 3;
            int zapamietajStart = poczatekBudowy;

            for (; poczatekBudowy < kolejnaProba; poczatekBudowy++) {

                // The window may not pass the plan's end. For example, with 14 buildings matching
                // the plan, start 14 gives an end of 17 > 15, so only the fallback remains.
                if (kolejnaProba > planBudowy.Length)
                    break;

                if (poczatekBudowy > zapamietajStart && poczatekBudowy < iloscBudynkow) {
                    kolejnaProba++;
                    continue;
                }

                int wolnePole = ZnajdzWolneMiejsce(planBudowy[poczatekBudowy]);
                if (wolnePole < 0) {
                    kolejnaProba++;
                    continue;
                }

                // Resources needed by own contracts are kept, so this step is skipped.
                if (PotrzebnySurowiecNaKontrakt(wlasneKontrakty, planBudowy[poczatekBudowy]))
                    continue;

                if (CzyMnieStac(planBudowy[poczatekBudowy])) {
                    mozliweBudowniczo = true;
                    id = planBudowy[poczatekBudowy];
                    idPola = wolnePole;
                    break;
                }
            }
        }

        if (!mozliweBudowniczo) { // jeśli nie planuję budować ani nie chcę lub nie mogę, pozostaje mi spróbować zestawu awaryjnego

            int ostatnieMartwePunkty = iloscBudynkow;
            for (int i = 0; i < 5; ++i)
                ostatnieMartwePunkty += panel.surowceGracza[panel.aktualnyGracz, i];

            // The fallback building 5 is chosen only while resource 5 is below the building count
            // plus the stock of resources 0 to 4.
            if (panel.surowceGracza[panel.aktualnyGracz, 5] < ostatnieMartwePunkty) {

                idPola = ZnajdzWolneMiejsce(5);
                if (idPola >= 0) {
                    mozliweBudowniczo = true;
                    id = 5;
                }
            }
        }

        if (!mozliweBudowniczo)
            return false;

        // Only resources 0 to 4 are charged. The fallback path does not check the stock first.
        for (int i = 0; i < 5; ++i) // usuwamy surowce za zakupiony budynek
            panel.surowceGracza[panel.aktualnyGracz, i] -= panel.cennik[id, i];

        // The id is stored on the panel before UstawBudynek is called with the chosen field.
        panel.idBuynek = id;
        panel.UstawBudynek(panel.swiat.GetChild(idPola).GetComponent<Pole>());
        return true;
    }

    /// <summary>
    /// Znajduje wolne miejsce najbardziej zgodne z potrzebą decyzji
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    int ZnajdzWolneMiejsce(int id) {

        int wybrany = -1;
        Budynek budynek = panel.budynki[id].GetComponent<Budynek>();

        int[] zbiorMiejsc = Funkcje.ZwrocTabliceINT(panel.terenGracza[panel.aktualnyGracz].Split(";"[0]), -1);
        List<int> mozliweMiejsca = new List<int>();
        List<int> punkty = new List<int>();

        foreach (int miejsce in zbiorMiejsc) {

            // A value equal to swiatIloscPol, or a negative value, ends the list.
            if (miejsce == swiatIloscPol || miejsce < 0) // terminator lub brak pola
                break;

            Pole miejscePola = panel.swiat.GetChild(miejsce).GetComponent<Pole>();

            if (miejscePola.zajety || !panel.SprawdzPoprawnoscTerenu(budynek.dozwolonySwiat, miejscePola.swiat) || !panel.SprawdzPoprawnoscTerenu(budynek.dozwolonyTyp, miejscePola.surowiec)) // jeżeli zajęte lub nie można tam postawić budynku
                continue;

            mozliweMiejsca.Add(miejsce);

            // The score is minus ten times the distance from the world origin, truncated. For
            // example, a distance of 2.35 gives -23.
            int odlegloscOdSrodka = (int)(10f * Vector2.Distance(miejscePola.transform.position, Vector2.zero)); // im bliżej środka tym lepiej, ponieważ dominacja pól nad środkiem

            if (budynek.dozwolonyTyp[0] == 0 && miejscePola.surowiec == 3) // wieża komunikacyjna jak najdalej od środka byłoby wysoce nieoptymalne, wybrajmy najbliższe miejsce
                odlegloscOdSrodka *= 1000;

            punkty.Add(-odlegloscOdSrodka);
        }


        // A score at or below -1000000 is never chosen. On ties the first field in the list wins.
        // The result is -1 when no field fits.
        int najwiekszaKara = -1000000;
        for (int i = 0; i < punkty.Count; ++i)
            if (punkty[i] > najwiekszaKara) {
                najwiekszaKara = punkty[i];
                wybrany = mozliweMiejsca[i];
            }

        return wybrany;
    }

    /// <summary>
    /// Sprawdza czy będzie potrzebny surowiec na kontrakt
    /// </summary>
    /// <param name="kontrakty"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    bool PotrzebnySurowiecNaKontrakt(Kontrakt[] kontrakty, int id) {

        // True if the building costs any resource that some own contract asks for.
        foreach (Kontrakt kontrakt in kontrakty) // surowce są o tym samym typie, więc to nie stworzy problemów
            if (panel.cennik[id, kontrakt.typZadania] > 0)
                return true;

        return false;
    }

    /// <summary>
    /// Sprawdza czy gracz może sobie pozwolić na zakup jakiegoś budynku
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    bool CzyMnieStac(int id) {
        for (int i = 0; i < 5; ++i)
            if (panel.cennik[id, i] > panel.surowceGracza[panel.aktualnyGracz, i])
                return false;
        return true;
    }

    /// <summary>
    /// Inteligentny wybór pozycji startowej w oparciu o typ miejsca i jego pozycję
    /// </summary>
    public void WybierzPozycjeStartowe() {

        int[] punktacja = new int[3];
        int[] pktKonwencjonalne = new int[3] { 1, 2, 3 };
        Vector2 doWyboru = Vector2.zero;
        Vector2 poprzedniWybor = -Vector2.one; // bardzo nietypowy wybór ponieważ żadne polevector2.one nie istanieje
        // Makes two picks. The second pick uses the priority left over from the first pick's area,
        // so it favours resources the first area lacked.
        for (int wybor = 0; wybor < 2; ++wybor) {

            int punkty = 0;
            for (int y = 0; y < swiatWysokosc; ++y)
                for (int x = ZwrocPoczatekMapy(y); x < swiatSzerokosc; x += 2) {

                    if (swiat[x, y] == null) // drugie wyjście poza arrayę
                        break;

                    int pkt = 0;
                    int[] prodPunkty = new int[3];

                    // A copy is needed because scoring overwrites matched priority entries with
                    // -1.
                    if (wybor == 1)
                        Array.Copy(punktacja, prodPunkty, 3);
                    else
                        Array.Copy(pktKonwencjonalne, prodPunkty, 3);

                    pkt = ZwrocPrzyznanePunkty(x, y, prodPunkty, pkt);

                    // Fields within 2.6 of the previous pick keep 5% of their score, truncated.
                    if (Vector2.Distance(poprzedniWybor, new Vector2(x, y)) < 2.6f) // przycinanie do mapy najbliższego obszaru
                        pkt = (int)(pkt * 0.05f);

                    // punkty starts at 0, so areas scoring -1 (partly off the map) are never
                    // chosen.
                    if (pkt < punkty) // korzystniejsze pole zostaje preferowane
                        continue;

                    // On a tie the new field replaces the old one with probability 0.55.
                    if (pkt == punkty && Random.value > 0.45f) // losowość wyboru pól
                        continue;

                    punkty = pkt;
                    // Only the first pick's leftover is kept, so every field of the second round is
                    // scored with it.
                    if (wybor == 0)
                        punktacja = prodPunkty;
                    doWyboru = new Vector2(x, y);

                }

            panel.PoczatekGryWybieranie(swiat[(int)doWyboru.x, (int)doWyboru.y].transform.position);
            poprzedniWybor = doWyboru;
        }
    }

    /// <summary>
    /// Pomocnicza funkcja przy wyborze pozycji startowej
    /// </summary>
    /// <param name="x">Kolumna</param>
    /// <param name="y">Wiersz</param>
    /// <param name="priorytet">Optymalny zbiór punktowy</param>
    /// <param name="punkty">Aktualna wartość</param>
    /// <returns></returns>
    int ZwrocPrzyznanePunkty(int x, int y, int[] priorytet, int punkty) {

        int grubosc = 1;

        // Visits 2, then 3, then 2 cells at x offsets ±1; -2, 0, +2; ±1, which is 7 cells
        // including the centre. One missing cell makes the whole area score -1.
        for (int linia = -1; linia <= 1; ++linia) { // sprawdzenie ułatwia podanie budowania bocznego boiska, lepiej by 3 miejsca w szerz ale 1 w jedną stronę
            for (int krok = -grubosc; krok <= grubosc; krok += 2) {

                int i = krok + x;
                int j = linia + y;
                if (i < 0 || i >= swiatSzerokosc || j < 0 || j >= swiatWysokosc || swiat[i, j] == null) // brak miejsca
                    return -1;

                punkty += IloscPunktow(swiat[i, j], priorytet);
            }

            if (linia < 0) // dla lewej to nie jest udzielne, dlatego tutaj umieścymy to zadanie
                grubosc++;
            else
                grubosc--;
        }

        return punkty;
    }

    /// <summary>
    /// Pomocnicza funkcja wyliczająca ilość punktów na danym obszarze
    /// </summary>
    /// <param name="pole"></param>
    /// <param name="priorytet"></param>
    /// <returns></returns>
    int IloscPunktow(Pole pole, int[] priorytet) {

        // Each priority resource earns 100 once per area. For example, with priority {1,2,3},
        // cells of resources 1, 1, 3 score 100 + 20 + 100.
        int indeks = ZwrocIndeksElementu(pole.surowiec, priorytet);
        if (indeks >= 0) {

            priorytet[indeks] = -1; // usuwamy priorytet by nie zmienić optymalnego wyboru
            return 100;
        }
        else if (pole.surowiec == 3 || pole.surowiec == 0 && pole.swiat != 2) // inne optymalne zastępcze surowce
            return 40;
        else if (pole.surowiec == 1 || pole.surowiec == 2)
            return 20;

        return 0;
    }

    /// <summary>
    /// Pomocnicza funkcja zwracająca indeks optymalnego surowca
    /// </summary>
    /// <param name="id"></param>
    /// <param name="tablica"></param>
    /// <returns></returns>
    int ZwrocIndeksElementu(int id, int[] tablica) {

        int i = 0;
        foreach (int element in tablica) {
            if (element == id)
                return i;
            i++;
        }
        return -1;
    }

    /// <summary>
    /// Pomocnicza funkcja znajdująca pierwsze niepuste pole
    /// </summary>
    /// <param name="y"></param>
    /// <returns></returns>
    int ZwrocPoczatekMapy(int y) {
        for (int i = 0; i < swiatSzerokosc; ++i)
            if (swiat[i, y] != null)
                return i;
        // Returns 0 for a row with no cells; the caller then finds a null cell and stops.
        return 0;
    }

    public struct Kontrakt {
        /// <summary>
        /// Fields follow the order of the ':'-separated values in a contract string.
        /// </summary>
        public int czas, nagroda, zaliczka, zadanie, typZadania, typNagrody;
    }
}
