// The example: does the engine's part. It builds scene 0 (main menu) and scene 1 (the game) as the
// Unity scenes would, runs frames at a fixed step and passes on the player's taps and keys, one
// line at a time; after each line it gives back the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds no fields: the scene, input, time and log all sit in the static Engine, Input, Time and
/// Debug classes, so constructing a new instance resets them for any earlier instance too.
/// </summary>
public class Przyklad
{
    /// <summary>
    /// The wait command turns seconds into frames of this length: "wait 1" runs 50 frames and "wait
    /// 0.5" runs 25.
    /// </summary>
    public const float Krok = 0.02f;               //Czas jednej klatki
    /// <summary>
    /// Index i names prefab i of panel.budynki in ZbudujGre, where the first five are each paired
    /// with one resource type.
    /// </summary>
    static readonly string[] nazwyBudowli = { "Farm", "Brickyard", "Gravel Mine", "Lumber Mill", "Stone Mine", "Warehouse", "Castle", "Church" };

    public Przyklad()
    {
        // Reset comes first so that objects, coroutines, input and log from an earlier run don't
        // carry over; the fixed seed makes runs with the same input lines draw the same random
        // numbers.
        Engine.Reset();
        UnityEngine.Random.InitState(9);
        // This must be set before LoadScene, which only records the index. Engine calls it at the
        // end of the frame and builds the menu for 0 and the game for any other index.
        Engine.buildScene = scena => { if (scena == 0) ZbudujMenu(); else ZbudujGre(); };
        SceneManager.LoadScene(0);
        // The first frame builds scene 0, and the second runs the menu's Start.
        Klatki();
    }

    // Uruchomienie narzędzia Przemalowanie w bieżącym folderze.
    public static void Przemaluj()
    {
        Engine.Reset();
        new GameObject("Przemalowanie").AddComponent<Przemalowanie>();
        Engine.Frame(Krok);
    }

    // Dwie klatki: w drugiej startuje scena wczytana na końcu pierwszej.
    void Klatki()
    {
        Engine.Frame(Krok);
        Engine.Frame(Krok);
    }

    public string Wykonaj(string linia)
    {
        // Only the first word is split off, so the argument keeps its inner spaces: "touch 1 2 3
        // 4" gives "touch" and "1 2 3 4". A line with no space gets an empty argument.
        string[] czesci = linia.Trim().Split(' ', 2);
        string argument = czesci.Length > 1 ? czesci[1] : string.Empty;
        // Numbers are parsed in the invariant culture, so "0.5" reads the same in any locale; the
        // other commands take the argument as text.
        float[] liczby = czesci[0] == "axes" || czesci[0] == "touch" ? argument.Split(' ').Select(l => float.Parse(l, CultureInfo.InvariantCulture)).ToArray() : null;
        switch (czesci[0])
        {
            case "key":
                // Enum.Parse takes the KeyCode name "Escape" or its number "27".
                Input.keysDown.Add(Enum.Parse<KeyCode>(argument));
                break;
            case "axes":
                Input.axes["Horizontal"] = liczby[0];
                Input.axes["Vertical"] = liczby[1];
                break;
            case "touch":            //Każdy dotyk: x y dx dy
                // Each touch takes four numbers, and numbers past the last full group of four are
                // dropped. "touch 100 200 5 0 300 200 -5 0" makes two moving touches, the first at
                // (100, 200) moving (5, 0).
                Input.touches = Enumerable.Range(0, liczby.Length / 4).Select(i => new Touch { position = new Vector2(liczby[4 * i], liczby[4 * i + 1]), deltaPosition = new Vector2(liczby[4 * i + 2], liczby[4 * i + 3]), deltaTime = Krok, phase = TouchPhase.Moved }).ToArray();
                break;
            case "wait":
                // Runs frames with no input and skips the two frames of Klatki, then returns the
                // screen.
                for (int i = (int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) / Krok); i > 0; i--)
                    Engine.Frame(Krok);
                return Ekran();
            case "board":
                return Plansza();
            default:
                // Any other word is read as Script.Method, with the rest of the line as its
                // argument.
                Wywolaj(czesci[0], argument);
                break;
        }
        // Whatever was set above is read only by the first frame's Update, because Engine clears
        // input at the end of that frame; the second frame starts any scene the first one loaded.
        Klatki();
        return Ekran();
    }

    // Wywołanie obsługi przypisanej w scenie, np. "Panel.ClickPole swiat/12".
    void Wywolaj(string polecenie, string argument)
    {
        string[] nazwa = polecenie.Split('.');
        // Takes the first script of that type in root order, depth first, whether or not its
        // object is active.
        MonoBehaviour skrypt = Engine.roots.SelectMany(o => o.transform.GetComponentsInChildren<MonoBehaviour>()).First(s => s.GetType().Name == nazwa[0]);
        MethodInfo metoda = skrypt.GetType().GetMethod(nazwa[1]);
        // Every parameter gets the same argument. A Component-typed parameter gets the component
        // of that type on the object at the argument's path; any other parameter gets the text
        // converted in the invariant culture.
        object[] argumenty = metoda.GetParameters().Select(p => typeof(Component).IsAssignableFrom(p.ParameterType)
            ? Znajdz(argument).GetComponent(p.ParameterType)
            : Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // DoNotWrapExceptions lets the script's own exception reach Program's catch, so its
        // message is printed rather than that of a TargetInvocationException.
        metoda.Invoke(skrypt, BindingFlags.DoNotWrapExceptions, null, argumenty, null);
    }

    public T Skrypt<T>() where T : Component => Engine.roots.Select(o => o.transform.GetComponentInChildren<T>()).First(s => s != null);

    // Ścieżka w scenie: nazwy od korzenia, a przy powtarzającej się nazwie "nazwa#indeks".
    public static Transform Znajdz(string sciezka)
    {
        string[] czlony = sciezka.Split('/');
        // The first part is matched against the roots by name, so of two roots with the same name
        // the earlier one wins.
        Transform obiekt = Engine.roots.First(o => o.name == czlony[0]).transform;
        foreach (string czlon in czlony.Skip(1))
        {
            int indeks = czlon.IndexOf('#');
            // "x#3" takes child 3 whatever text comes before '#', while a plain name takes the
            // first child with that name; "swiat/12" gives the field named 12 under the root
            // swiat.
            obiekt = indeks >= 0 ? obiekt.GetChild(int.Parse(czlon.Substring(indeks + 1))) : Dzieci(obiekt).First(d => d.name == czlon);
        }
        return obiekt;
    }

    public static string Sciezka(Transform obiekt)
    {
        if (obiekt.parent == null)
            return obiekt.name;
        // This is the inverse of Znajdz. An index is added only when a sibling shares the name,
        // and it is the child's position among all siblings, as GetChild expects; two siblings
        // named a at positions 0 and 1 become "a#0" and "a#1".
        bool powtorzona = Dzieci(obiekt.parent).Count(d => d.name == obiekt.name) > 1;
        return Sciezka(obiekt.parent) + "/" + obiekt.name + (powtorzona ? "#" + Dzieci(obiekt.parent).ToList().IndexOf(obiekt) : string.Empty);
    }

    static System.Collections.Generic.IEnumerable<Transform> Dzieci(Transform obiekt) => Enumerable.Range(0, obiekt.childCount).Select(obiekt.GetChild);

    // Ekran: każdy aktywny napis ze ścieżką (i kolorem, jeśli nie jest biały) oraz to, co zapisał Debug.Log.
    public string Ekran()
    {
        StringBuilder ekran = new StringBuilder();
        // All lists parents before children in scene order, so screens keep a stable order.
        // Objects that are inactive, or sit under an inactive parent, are left out.
        foreach (GameObject obiekt in Engine.All().Where(o => o.activeInHierarchy))
        {
            Text tekst = obiekt.GetComponent<Text>();
            if (tekst && tekst.text != string.Empty)
                ekran.AppendLine(Sciezka(obiekt.transform) + ": " + tekst.text.Replace("\n", "\\n") + (tekst.color.Equals(Color.white) ? string.Empty : " " + tekst.color));
        }
        foreach (string wpis in Debug.log)
            ekran.AppendLine("log: " + wpis);
        // Clearing the log makes each log line appear in one screen only.
        Debug.log.Clear();
        return ekran.ToString();
    }

    // Plansza: indeks pola, wartości Pole, kolor i budynek na polu.
    string Plansza()
    {
        StringBuilder plansza = new StringBuilder();
        Transform swiat = Znajdz("swiat"), budowle = Znajdz("budowle");
        foreach (Transform pole in Dzieci(swiat))
        {
            Pole wartosci = pole.GetComponent<Pole>();
            // A building counts as on a field only when its world position equals the field's
            // exactly; otherwise the field shows "-".
            Transform budynek = Dzieci(budowle).FirstOrDefault(b => b.position.Equals(pole.position));
            plansza.AppendLine($"{pole.name}: swiat {wartosci.swiat} surowiec {wartosci.surowiec} zajety {wartosci.zajety} {pole.GetComponent<Image>().color} {(budynek ? budynek.name : "-")}");
        }
        return plansza.ToString();
    }

    static Transform Obiekt(string nazwa, Transform rodzic = null, bool aktywny = true)
    {
        // A new object starts as a root at the origin, and SetParent keeps that world position, so
        // it stays at the origin under any parent.
        GameObject obiekt = new GameObject(nazwa);
        if (rodzic)
            obiekt.transform.SetParent(rodzic);
        obiekt.SetActive(aktywny);
        return obiekt.transform;
    }

    static Text Napis(string nazwa, Transform rodzic, string tekst = "")
    {
        Text napis = Obiekt(nazwa, rodzic).gameObject.AddComponent<Text>();
        napis.text = tekst;
        return napis;
    }

    static void ZbudujMenu()
    {
        MenuGlowne menu = Obiekt("MenuGlowne").gameObject.AddComponent<MenuGlowne>();
        menu.okno = new[] { Obiekt("okno0").gameObject, Obiekt("okno1", null, false).gameObject };
        Napis("Play", menu.okno[0].transform, "Play");
        Transform gracz = Obiekt("gracz", Obiekt("gracze", menu.okno[1].transform));
        Napis("numer", gracz);
        Napis("typ", gracz);
    }

    static void ZbudujGre()
    {
        GameObject obiekt = Obiekt("Panel").gameObject;
        Panel panel = obiekt.AddComponent<Panel>();
        panel.cpu = obiekt.AddComponent<CPU>();
        panel.cpu.panel = panel;
        panel.stonka = obiekt.AddComponent<Stonka>();
        // Eight windows, okno0 to okno7, of which only okno0 starts active.
        panel.okno = Enumerable.Range(0, 8).Select(i => Obiekt("okno" + i, null, i == 0).gameObject).ToArray();

        Transform karta = Obiekt("budynek", panel.okno[2].transform);
        Obiekt("obraz", karta).gameObject.AddComponent<Image>();
        Transform koszt = Obiekt("koszt", karta);
        for (int i = 0; i < 5; i++)
            Napis(i.ToString(), koszt);
        Napis("przycisk", karta, "Build");

        Transform kontrakt = Obiekt("kontrakt", Obiekt("lista", panel.okno[4].transform));
        Transform wnetrze = Obiekt("wnetrze", kontrakt);
        // Children 0 to 3 of wnetrze are texts and children 4 to 6 are images.
        for (int i = 0; i < 7; i++)
            if (i < 4)
                Napis(i.ToString(), wnetrze);
            else
                Obiekt(i.ToString(), wnetrze).gameObject.AddComponent<Image>();
        Napis("przycisk", kontrakt, "Take");
        Transform ikony = Obiekt("ikony", kontrakt);
        for (int i = 0; i < 3; i++)
            Obiekt(i.ToString(), ikony);

        Napis("naglowek", panel.okno[5].transform);
        Napis("opis", panel.okno[5].transform, "Score");
        Transform wynik = Obiekt("gracz", panel.okno[5].transform);
        Napis("nazwa", wynik);
        Napis("punkty", wynik);

        Napis("napis", panel.okno[6].transform, "Player 1 Choose start position");
        Napis("napis", panel.okno[7].transform, "Exit?");

        Transform surowce = Obiekt("surowce");
        panel.surowceTekst = Enumerable.Range(0, 7).Select(i => Napis(i.ToString(), surowce)).ToArray();
        panel.komunikat = Napis("komunikat", null);
        panel.komunikat.gameObject.AddComponent<Outline>();
        panel.duzyKomunikat = Napis("duzyKomunikat", null);
        panel.duzyKomunikat.gameObject.AddComponent<Outline>();
        panel.budowle = Obiekt("budowle");
        panel.kameraObiekt = Obiekt("kamera");
        panel.kameraObiekt.position = new Vector3(0, 0, -10);
        panel.kamera = panel.kameraObiekt.gameObject.AddComponent<Camera>();
        panel.limitX = panel.limitY = 4;

        //Sześciokąt 61 pól w odstępach 1, wiersz po wierszu
        panel.swiat = Obiekt("swiat");
        int indeks = 0;
        // Axial coordinates within radius 4: rows r = -4 to 4 hold 5, 6, 7, 8, 9, 8, 7, 6 and 5
        // fields, 61 in all, named 0 to 60 in that order.
        for (int r = -4; r <= 4; r++)
            for (int q = Math.Max(-4, -4 - r); q <= Math.Min(4, 4 - r); q++, indeks++)
            {
                Transform pole = Obiekt(indeks.ToString(), panel.swiat);
                // Shifting each row by r/2 and spacing rows sqrt(3)/2 apart puts neighbours 1
                // apart; field 0 (r = -4, q = 0) sits at (-2, -3.464).
                pole.position = new Vector3(q + r / 2f, r * Mathf.Sqrt(3) / 2);
                pole.gameObject.AddComponent<Image>();
                Pole wartosci = pole.gameObject.AddComponent<Pole>();
                // The resource changes with every field and the world every five fields: field 12
                // gets surowiec 2 and swiat 2, and field 17 gets surowiec 2 and swiat 0.
                wartosci.surowiec = indeks % 5;
                wartosci.swiat = indeks / 5 % 3;
            }

        panel.zlodzieje = Obiekt("zlodzieje");
        for (int i = 0; i < 3; i++)
            Obiekt(i.ToString(), panel.zlodzieje);

        //Prefabrykaty budynków: nie są częścią sceny, więc leżą w nieaktywnym obiekcie
        Transform prefaby = Obiekt("prefaby", null, false);
        panel.budynki = Enumerable.Range(0, 8).Select(i =>
        {
            GameObject budynek = Obiekt(nazwyBudowli[i], prefaby).gameObject;
            budynek.AddComponent<Image>();
            Budynek dozwolone = budynek.AddComponent<Budynek>();
            dozwolone.dozwolonySwiat = new int[0];
            // Prefabs 0 to 4 each get type i alone, prefabs 5 to 7 get all types 0 to 4, and every
            // dozwolonySwiat is empty.
            dozwolone.dozwolonyTyp = i < 5 ? new[] { i } : new[] { 0, 1, 2, 3, 4 };
            return budynek;
        }).ToArray();
        panel.ikonki = Enumerable.Range(0, 7).Select(i => new Sprite { name = "ikonka" + i }).ToArray();
    }
}
