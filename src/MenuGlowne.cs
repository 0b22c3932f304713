using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuGlowne : MonoBehaviour {
	public static int iloscGraczy = 4;	//Liczba graczy
	public static int cel = 10;		//Cel trasy
	public static int cpu = 2;		//Liczba komputerowych graczy
	public static int[] typGracza = new int[]{0,0,0,2};
	public GameObject[] okno;	//Opcje i wybór graczy
	private int stareOkno;
	private Text staryTekst;
	private int[] typGraczaLokalny = new int[]{2,2,2,2};	//0 - ludzki, 1 - komputerowy, 2 - pusty
	private Text[] typGraczaTekst = new Text[4];

	void Start () {
		//Ustawienie typ graczy
		for(int i=0;i<iloscGraczy;i++){
			typGraczaLokalny[i] = typGracza[i];
		}
		StworzNowePolaGracza();
	}

	void StworzNowePolaGracza () {	//Pobranie szablonu gracza i stworzenie 4 nowych pól
		Transform wybórGraczy = okno[1].transform.GetChild(0);
		Transform gracz_szablon = wybórGraczy.GetChild(0);
		for(int i=0;i<4;i++){
			Transform gracz = Instantiate(gracz_szablon.gameObject).transform;
			gracz.SetParent(wybórGraczy);
			gracz.name = i.ToString();
			gracz.localPosition = new Vector2(0f,-1.5f-i);
			gracz.GetComponentInChildren<Text>().text = (i+1).ToString();
			typGraczaTekst[i] = gracz.GetChild(1).GetComponent<Text>();
			// Decremented so the following ZmienTypGracza call, which increments first, lands back
			// on the stored type instead of advancing it.
			typGraczaLokalny[i]--;
			ZmienTypGracza(gracz);
		}
		//Usunięcie szablonu gracza
		Destroy(gracz_szablon.gameObject);
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			NoweOkno(0);
		}
	}

	public void NoweOkno (int id) {	//Pokaż wybrane okno i ukryj poprzednie okno
		okno[id].SetActive(true);
		if(stareOkno != id){
			okno[stareOkno].SetActive(false);
		}
		stareOkno = id;
		// Clears the highlight on the last hovered text when the panel changes.
		if(staryTekst){
			Exit(staryTekst);
		}
	}

	public void ZmienTypGracza(Transform obiekt){	//Zmień typ gracza na lokalny, komputerowy lub pusty
		string[] typyGraczy = new string[3]{"Local","Cpu","Empty"};
		// The seat index comes from the clone's name, set to 0 through 3 when the seats are built.
		int gracz = int.Parse(obiekt.name);
		typGraczaLokalny[gracz]++;
		// Wraps the cycle Local, Cpu, Empty, Local; a value of 3 becomes 0.
		typGraczaLokalny[gracz] = (int)Mathf.Repeat(typGraczaLokalny[gracz],typyGraczy.Length);
		typGraczaTekst[gracz].text = typyGraczy[typGraczaLokalny[gracz]];
	}

	public void WlaczGre () {	//Włącza grę z ustawieniami
		iloscGraczy = 0;
		cpu = 0;
		foreach(int typGraczaLokal in typGraczaLokalny){
			if(typGraczaLokal<2){
				if(typGraczaLokal == 1){
					cpu++;
				}
				// Humans and computers are packed to the front of typGracza, skipping empty seats,
				// so slots past iloscGraczy keep older values.
				typGracza[iloscGraczy] = typGraczaLokal;
				iloscGraczy++;
			}
		}
		// Starts only if at least one seat is filled and not every filled seat is a computer.
		if(iloscGraczy>0 && iloscGraczy!=cpu){
			SceneManager.LoadScene(1);
		}
	}

	public void Wyjdz () {	//Zamyka grę
		Application.Quit();
	}

	public void Enter(Text tekst){	//Kolorowanie tekstu i zapamiętanie go
		tekst.color = new Color32(136,224,96,255);
		if(staryTekst && staryTekst != tekst){
			Exit(staryTekst);
		}
		staryTekst = tekst;
	}

	public void Exit(Text tekst){	//Odkolorowywanie tekstu
		tekst.color = Color.white;
	}
}
