/// <summary>
/// Parses the first ilosc strings as ints; an ilosc of 0 or less counts back from the array length,
/// so 0 parses all and -1 skips the last.
/// </summary>
public static class Funkcje {
	public static int[] ZwrocTabliceINT(string[] tablica, int ilosc) {
		if(ilosc <= 0){
			ilosc += tablica.Length;
		}
		int[] wynik = new int[ilosc];
		for(int i=0;i<ilosc;i++){
			wynik[i] = int.Parse(tablica[i]);
		}
		return wynik;
	}
}
