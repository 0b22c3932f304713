using UnityEngine;

using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

/// <summary>
/// Shows an interstitial at most once every 320 seconds.
/// </summary>
public class Stonka : MonoBehaviour {

	// i powiązany z nim interstitial
	InterstitialAd interstitial;

	// obiekt żądania reklamy
	AdRequest                      request;

	// czy pokazujemy reklamę
	bool	gotowe;
	// czas wyświetlenia ostatniej reklamy
	uint	czas;

	// publiczny interfejs do pokazania reklamy
	public void Pokaz() {
		// czy nie za wcześnie na reklamę?
		if(Time.time-czas < 320)
			return;

		// czy nie ma połączenia ze Stonką (Internet)?
		if(Application.internetReachability == NetworkReachability.NotReachable)
			return;

		// czas wyświetlenia reklamy(jeśli reklama nie jest pierwszą pokazaną od uruchomienia)
		if(czas != 0)
			Reklam();
		// This is set even when no ad was shown, so the first eligible call only starts the
		// 320-second wait.
		czas = (uint)Time.time;
	}

	// faktyczne wyświetlenie reklamy
	void Reklam() {
		// prawdziwy identyfikator reklamy
		string id = "ca-app-pub-0000000000000000/0000000000";

		// stwórz interstitial z identyfikatora
		interstitial = new InterstitialAd(id);
		// zbuduj obiekt żądania reklamy
		request = new AdRequest.Builder().Build();
		// załaduj do obiektu żądania reklamy
		interstitial.LoadAd(request);

		// nie wszystkie urządzenia mają od razu załadowaną reklamę,
		// ale trzeba od razu powiedzieć co dalej zrobić, gdy się załaduje,
		// więc ustawia flagę gotowości i dalej Update działa
		gotowe = true;
	}

	/// <summary>
	/// This polls every frame because Reklam returns before loading finishes.
	/// </summary>
	void Update() {
		// w każdej klatce sprawdzamy, czy interstitial jest już załadowany
		if(gotowe && interstitial.IsLoaded()) {
			// wyświetl interstitial, gdy interstitial załaduje
			interstitial.Show();
			// Cleared after Show so a still-loaded interstitial is not shown again next frame.
			gotowe = false;
		}
	}
}
