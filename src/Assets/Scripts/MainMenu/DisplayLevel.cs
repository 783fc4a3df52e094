/*
 * Builds the level-select page from saved progress and the XML level list, spawning one row of
 * prefabs per unlocked level plus arrow buttons. Start works out the pages from LastLevelUnlocked,
 * loads the specifications and draws page zero. Every spawned object carries a DestroyButton
 * pointing back here and adds one to drawnObject. After RefreshPage sets refreshCalled, each such
 * object decrements the counter and destroys itself, and DisplayLevels only draws again once the
 * counter reaches zero and the flag clears. The static load and save methods read and rewrite the
 * same XML file.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class DisplayLevel : MonoBehaviour {
	
	/// <summary>
	/// Number of levels listed, read from LastLevelUnlocked in Start; it also bounds which entries
	/// of the specification list get read.
	/// </summary>
	public int LevelToDisplay = 0;
	public int LevelPerPage = 5;
	/// <summary>
	/// Zero-based index of the last page rather than a page count; Start shows how it is derived.
	/// </summary>
	public int NbPage = 0;
	private int _currentPage = 0;
	/// <summary>
	/// GUIDetector steps this by -1 or +1 from the arrow buttons; values above NbPage are capped at
	/// NbPage.
	/// </summary>
	public int CurrentPage
	{
		get
		{
			return _currentPage;
		}
		set
		{
			if(value < 0)
				_currentPage = 0;
			if(value > NbPage)
				value = NbPage;
			_currentPage = value;
		}
	}
	/// <summary>
	/// Set by RefreshPage; while true, DisplayLevels draws nothing and every DestroyButton tied to
	/// this object tears itself down.
	/// </summary>
	public bool refreshCalled = false;	// delete under
	/// <summary>
	/// Live count of spawned objects that point back here. Each draw method adds one per
	/// instantiated object, so the teardown knows when the last one is gone and a missed increment
	/// would stop the redraw.
	/// </summary>
	public int drawnObject = 0;
	
	// attention gestion avec des listes de 100 niveaux maximum.
	// gestion en 10 bloc de 10, infini
	private List<LevelSpecification> _levelSpecifications;
	
	
	// Use this for initialization
	void Start () 
	{   	
		_currentPage = 0;
		// Recuperation du nombre de niveaux a afficher
		LevelToDisplay = PlayerPrefs.GetInt("LastLevelUnlocked");
		// Determination du nombre de page
		NbPage = LevelToDisplay/LevelPerPage;
		// Example with five per page: 12 levels gives 12/5 = 2, and 12 <= 10 is false, so pages 0
		// to 2. With 10 levels the division also gives 2, but 10 <= 10 drops it to 1, so a full
		// second page is the last one and no empty third page appears.
		if(NbPage > 0 && LevelToDisplay <= (LevelPerPage*NbPage))
			NbPage--;

		_levelSpecifications = DisplayLevel.LoadXmlInformations();
		DisplayLevels();
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
	
	// AFFICHE LE NOMBRE DE NIVEAUX NECESSAIRES
	public void DisplayLevels()
	{
		// Skipping while refreshCalled is set stops the DestroyButton callbacks from drawing a new
		// page before the old objects are gone. The last one clears the flag first, so its own
		// call does the single redraw.
		if(refreshCalled == false)
		{
			// Get the basic add for pagination
			int pageAdding = _currentPage * LevelPerPage;
			// reset when in the last page
			int maxPage = LevelPerPage;
			// On the last page only the remainder is drawn: with 12 levels and five per page, page
			// 2 gets 12 - 10 = 2 rows, levels 11 and 12.
			if(_currentPage == NbPage)
				maxPage = LevelToDisplay - (NbPage * LevelPerPage);
			// Level numbers are one-based, so with five per page, page 1 runs from 1 + 5 = 6 to 5
			// + 5 = 10.
			for(int i = 1+pageAdding; i<= maxPage+pageAdding; i++)
				DrawLevel(i, pageAdding);
			DrawPaginationButtons();
		}
	}
	
	// Charge les informations du niveau local
	// Quelques initialisations peuvent êter nécessaire
	public static List<LevelSpecification> LoadXmlInformations()
	{
		XmlDocument doc = new XmlDocument();
		// With no resolver, the parser does not fetch external DTDs or entities referenced by the
		// file.
		doc.XmlResolver = null;
		// A relative path is resolved against the process working directory.
		doc.Load("Assets/Resources/LevelDescription.xml");

		List<LevelSpecification> levelSpecifications = new List<LevelSpecification>();
		
		
		// Each child of the Levels root counts as one level in document order, so list index n - 1
		// is level n for DrawLevel.
		XmlNode root = doc.SelectSingleNode("Levels");
		XmlNodeList listLevels = root.ChildNodes;
		
		// Process each level
		foreach (XmlNode node in listLevels)
		{
			// For each one, we store the informations in specvar
			XmlNode name = node.SelectSingleNode("Name");
			XmlNode nbCubes = node.SelectSingleNode("NbCubes");
			XmlNode bouncy = node.SelectSingleNode("Bouncy");
			XmlNode mirror = node.SelectSingleNode("Mirror");
			XmlNode sticky = node.SelectSingleNode("Sticky");
			XmlNode timer = node.SelectSingleNode("BestTime");
			
			LevelSpecification specVar = new LevelSpecification();
		
			// A missing element leaves that field at its default. Present but malformed text makes
			// Parse throw, which aborts the whole load.
			if(name != null) {
				specVar.Name = name.InnerText;
			}
			if(nbCubes != null) {
				specVar.NbCubes = int.Parse(nbCubes.InnerText);
			}
			if(bouncy != null) {
				specVar.HasBouncy = bool.Parse(bouncy.InnerText);
			}
			if(mirror != null) {
				specVar.HasMirror = bool.Parse(mirror.InnerText);
			}
			if(sticky != null) {
				specVar.HasSticky = bool.Parse(sticky.InnerText);
			}
			// No BestTime element leaves the time at zero, which DrawBestTime and
			// SaveXmlInformations treat as a level not yet finished.
			if(timer != null) {
				specVar.BestTime = float.Parse(timer.InnerText);
			}
			levelSpecifications.Add(specVar);
		}
		return levelSpecifications;
	}

	/// <summary>
	/// Rewrites the file from the given list, so the list must hold every level, not only changed
	/// ones.
	/// </summary>
	public static void SaveXmlInformations(List<LevelSpecification> lvlSpecifs)
	{
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.Load("Assets/Resources/LevelDescription.xml");

		// Root
		XmlElement root = doc.DocumentElement;
		
		// Reset the levels
		root.RemoveAll();
		
		// The root was emptied just above, so the file ends up holding exactly these levels in
		// list order. The child order differs from the loader's, which is harmless because the
		// loader looks children up by name.
		foreach(LevelSpecification spec in lvlSpecifs)
		{
			// Create the vars
			XmlElement level = doc.CreateElement("Level");
			XmlElement name = doc.CreateElement("Name");
			name.InnerText = spec.Name;
			
			XmlElement nbCubes = doc.CreateElement("NbCubes");
			nbCubes.InnerText = spec.NbCubes.ToString();
			
			XmlElement bouncy = doc.CreateElement("Bouncy");
			bouncy.InnerText = spec.HasBouncy.ToString();
			
			XmlElement sticky = doc.CreateElement("Sticky");
			sticky.InnerText = spec.HasSticky.ToString();
			
			XmlElement mirror = doc.CreateElement("Mirror");
			mirror.InnerText = spec.HasMirror.ToString();
			
			// And then append
			level.AppendChild(name);
			level.AppendChild(nbCubes);
			level.AppendChild(bouncy);
			level.AppendChild(sticky);
			level.AppendChild(mirror);
			
			// A zero time is left out, so loading it back keeps BestTime at zero and no time is
			// drawn for that level.
			if(spec.BestTime != 0.0f)
			{
				XmlElement bestTimer = doc.CreateElement("BestTime");
				bestTimer.InnerText = spec.BestTime.ToString();
				
				level.AppendChild(bestTimer);
			}
			
			root.AppendChild(level);
		}
		
		// Re save
		doc.Save("Assets/Resources/LevelDescription.xml");
	}

	/// <summary>
	/// Spawns one row for a level: a named button, a cube icon, two digit cubes for the cube count,
	/// three property icons, then the best time. Each object gets this transform as its refresh
	/// caller and adds one to drawnObject.
	/// </summary>
	public void DrawLevel(int levelNumber, int pageAdding)
	{
		// Creation du bouton
		GameObject LButton = (GameObject)Instantiate(Resources.Load("LevelButton", typeof(GameObject)));
		// FireScript loads the scene named after the clicked object, so this Name from the XML has
		// to match a scene name.
		LButton.name = _levelSpecifications[levelNumber-1].Name;
		// levelNumber - pageAdding is the row on the page, from 1 to LevelPerPage, so rows step
		// one unit down starting at y = 1.5.
		LButton.transform.position = new Vector3(-3f, 2.5f-(levelNumber-pageAdding), 0);
		LButton.GetComponent<DestroyButton>().RefreshCallerScript = transform;
		drawnObject++;
		
		GameObject CubeRepresentation = (GameObject)Instantiate(Resources.Load("AllowedProperty", typeof(GameObject)));
		CubeRepresentation.name = "CubeLevelIcon"+levelNumber;
		CubeRepresentation.transform.position = new Vector3(-1.5f, 2.8f-(levelNumber-pageAdding) , 0);
		CubeRepresentation.GetComponent<DestroyButton>().RefreshCallerScript = transform;
		// On the AllowedProperty prefab, slot 0 is used for this icon and the decimal point, 1 to
		// 6 for the three property pairs, and 7 for the clock.
		CubeRepresentation.renderer.material.mainTexture = CubeRepresentation.GetComponent<TextureScript>().textures[0];
		drawnObject++;
		
		// Calcul du nombre de cube a creer selon l'unite...
		int cubeUnit = _levelSpecifications[levelNumber-1].NbCubes%10;
		// Example: 23 cubes gives unit 3 and tens (23 - 3) / 10 = 2. A count of 100 or more keeps
		// only its last two digits.
		int cubeTens = ((_levelSpecifications[levelNumber-1].NbCubes%100) - cubeUnit)/10;
		
		// instancie le dizaine
		GameObject CubeTens = (GameObject)Instantiate(Resources.Load("DigitPrefab", typeof(GameObject)));
		CubeTens.name = "Tens"+levelNumber;
		CubeTens.transform.position = new Vector3(-2.2f, 2.8f-(levelNumber-pageAdding), 0);
		CubeTens.GetComponent<DestroyButton>().RefreshCallerScript = transform;
		// Digit prefab textures are indexed by the digit value itself, so slots 0 to 9 are all
		// reachable.
		CubeTens.renderer.material.mainTexture = CubeTens.GetComponent<TextureScript>().textures[cubeTens];
		drawnObject++;
		
		// instancie le chiffre des unites
		GameObject CubeUnit = (GameObject)Instantiate(Resources.Load("DigitPrefab", typeof(GameObject)));
		CubeUnit.name = "Unit"+levelNumber;
		CubeUnit.transform.position = new Vector3(-2f, 2.8f-(levelNumber-pageAdding), 0);
		CubeUnit.GetComponent<DestroyButton>().RefreshCallerScript = transform;
		CubeUnit.renderer.material.mainTexture = CubeUnit.GetComponent<TextureScript>().textures[cubeUnit];
		drawnObject++;
		
		// Choix selon les niveaux d'affichage... 
		// Bouncy affichage
		GameObject BouncyProperty = (GameObject)Instantiate(Resources.Load("AllowedProperty", typeof(GameObject)));
		BouncyProperty.name = "BouncyProp"+levelNumber;
		BouncyProperty.transform.position = new Vector3(-2.2f, 2.4f-(levelNumber-pageAdding), 0);
		BouncyProperty.GetComponent<DestroyButton>().RefreshCallerScript = transform;
		// Slot 1 when HasBouncy is true, 2 otherwise; sticky and mirror below use 3/4 and 5/6 the
		// same way.
		BouncyProperty.renderer.material.mainTexture = BouncyProperty.GetComponent<TextureScript>().textures[((_levelSpecifications[levelNumber-1].HasBouncy) ? 1 : 2)];
		drawnObject++;
		
		// Sticky affichage
		GameObject StickyProperty = (GameObject)Instantiate(Resources.Load("AllowedProperty", typeof(GameObject)));
		StickyProperty.name = "StickyProp"+levelNumber;
		StickyProperty.transform.position = new Vector3(-1.85f, 2.4f-(levelNumber-pageAdding), 0);
		StickyProperty.GetComponent<DestroyButton>().RefreshCallerScript = transform;
		StickyProperty.renderer.material.mainTexture = StickyProperty.GetComponent<TextureScript>().textures[((_levelSpecifications[levelNumber-1].HasSticky) ? 3 : 4)];
		drawnObject++;
		
		// Mirror affichage
		GameObject MirrorProperty = (GameObject)Instantiate(Resources.Load("AllowedProperty", typeof(GameObject)));
		MirrorProperty.name = "MirrorProp"+levelNumber;
		MirrorProperty.transform.position = new Vector3(-1.5f, 2.4f-(levelNumber-pageAdding), 0);
		MirrorProperty.GetComponent<DestroyButton>().RefreshCallerScript = transform;
		MirrorProperty.renderer.material.mainTexture = MirrorProperty.GetComponent<TextureScript>().textures[((_levelSpecifications[levelNumber-1].HasMirror) ? 5 : 6)];
		drawnObject++;
		
		// Affiche le meilleur temps... si il existe
		DrawBestTime(levelNumber, pageAdding);
	}
	
	// Affiche les boutons de pagination necessaires
	public void DrawPaginationButtons()
	{
		// The back arrow appears only past page zero and the forward arrow only before the last
		// page. Their names are what FireScript turns into -1 and +1.
		if(_currentPage > 0)
			DrawPaginationButton("BackButton", new Vector3(2,-2.5f,0));
		if(_currentPage < NbPage)
			DrawPaginationButton("FrontButton", new Vector3(3,-2.5f,0));
	}
	
	/// <summary>
	/// Spawns one arrow. It counts toward drawnObject like the level rows, so it is torn down and
	/// redrawn on every refresh.
	/// </summary>
	public void DrawPaginationButton(string name, Vector3 position)
	{
		float val = 0;
		// on instancie le prefab
		GameObject button = (GameObject)Instantiate(Resources.Load("ArrowButton", typeof(GameObject)));
		button.name = name;
		button.transform.position = position;
		if(name == "FrontButton")
			val = 180.0f;
		// Both arrows are turned 180 degrees around Y; the forward one is also turned 180 around
		// Z, so the two point in opposite directions.
		button.transform.rotation = Quaternion.Euler(0, 180, val);
		button.GetComponent<DestroyButton>().RefreshCallerScript = transform;
		drawnObject++;
	}
	
	/// <summary>
	/// Splits the best time into decimal digits and draws them after a clock icon, but only when a
	/// time exists. Example: 37.25 gives units 7, tens (int)(37.25 - 7) / 10 = 3, tenths (int)372.5
	/// % 10 = 2 and hundredths 3725 % 10 = 5.
	/// </summary>
	public void DrawBestTime(int levelNumber, int pageAdding) {
		float myTime = _levelSpecifications[levelNumber-1].BestTime;
		// unit of second
		int unitSecond = (int)myTime%10;
		// tens of second
		int tenSecond = (int)(myTime%100 - unitSecond)/10;
		// hundred of second
		int hundrSecond = (int)(myTime%1000 - tenSecond)/100;
		
		// tenth of second
		int tenthSecond = (int)(myTime*10)%10;
		int hundTSecond = (int)(myTime*100)%10;
		
		// si on a déjà fini le niveau
		if(_levelSpecifications[levelNumber-1].BestTime != 0.0f)
		{	
			// Affichage clock
			GameObject ClockIcon = (GameObject)Instantiate(Resources.Load("AllowedProperty", typeof(GameObject)));
			ClockIcon.name = "TimerPoint"+levelNumber;
			// These time objects are parented to this transform, unlike the level rows, but they
			// still count toward drawnObject and are removed through DestroyButton.
			ClockIcon.transform.parent = transform;
			ClockIcon.transform.position = new Vector3(-1.1f, 2.4f-(levelNumber-pageAdding) , 0);
			ClockIcon.GetComponent<DestroyButton>().RefreshCallerScript = transform;
			ClockIcon.renderer.material.mainTexture = ClockIcon.GetComponent<TextureScript>().textures[7];
			drawnObject++;
			
			// On affiche pas si c'est 0 les centaines
			if(hundrSecond != 0)
			{	// Instancie la centaine
				// For any time under 100 seconds the hundreds digit works out to 0 and is not
				// drawn, so the row starts at the tens.
				GameObject HundSecond = (GameObject)Instantiate(Resources.Load("DigitPrefab", typeof(GameObject)));
				HundSecond.name = "TimerHundred"+levelNumber;
				HundSecond.transform.parent = transform;
				HundSecond.transform.position = new Vector3(-0.8f, 2.4f-(levelNumber-pageAdding), 0);
				HundSecond.GetComponent<DestroyButton>().RefreshCallerScript = transform;
				HundSecond.renderer.material.mainTexture = HundSecond.GetComponent<TextureScript>().textures[hundrSecond];
				drawnObject++;
			}
			
			// Instancie la dizaine
			GameObject TensSecond = (GameObject)Instantiate(Resources.Load("DigitPrefab", typeof(GameObject)));
			TensSecond.name = "TimerTens"+levelNumber;
			TensSecond.transform.parent = transform;
			TensSecond.transform.position = new Vector3(-0.6f, 2.4f-(levelNumber-pageAdding), 0);
			TensSecond.GetComponent<DestroyButton>().RefreshCallerScript = transform;
			TensSecond.renderer.material.mainTexture = TensSecond.GetComponent<TextureScript>().textures[tenSecond];
			drawnObject++;
			
			// instancie le chiffre des unites
			GameObject UnitSecond = (GameObject)Instantiate(Resources.Load("DigitPrefab", typeof(GameObject)));
			UnitSecond.name = "TimerUnit"+levelNumber;
			UnitSecond.transform.parent = transform;
			UnitSecond.transform.position = new Vector3(-0.4f, 2.4f-(levelNumber-pageAdding), 0);
			UnitSecond.GetComponent<DestroyButton>().RefreshCallerScript = transform;
			UnitSecond.renderer.material.mainTexture = UnitSecond.GetComponent<TextureScript>().textures[unitSecond];
			drawnObject++;
			
			// Get the image for the point between secondes and tenth of seconds
			GameObject tenthPoint = (GameObject)Instantiate(Resources.Load("AllowedProperty", typeof(GameObject)));
			tenthPoint.name = "TimerPoint"+levelNumber;
			tenthPoint.transform.parent = transform;
			tenthPoint.transform.position = new Vector3(-0.2f, 2.35f-(levelNumber-pageAdding), 0);
			tenthPoint.transform.localScale = new Vector3(1.45f, 1.45f, 1.45f);
			tenthPoint.GetComponent<DestroyButton>().RefreshCallerScript = transform;
			tenthPoint.renderer.material.mainTexture = tenthPoint.GetComponent<TextureScript>().textures[0];
			drawnObject++;
			
			// instancie le chiffre des dixiemes de secondes
			GameObject TenthSecond = (GameObject)Instantiate(Resources.Load("DigitPrefab", typeof(GameObject)));
			TenthSecond.name = "TimerTenth"+levelNumber;
			TenthSecond.transform.parent = transform;
			TenthSecond.transform.position = new Vector3(0f, 2.38f-(levelNumber-pageAdding), 0);
			TenthSecond.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
			TenthSecond.GetComponent<DestroyButton>().RefreshCallerScript = transform;
			TenthSecond.renderer.material.mainTexture = UnitSecond.GetComponent<TextureScript>().textures[tenthSecond];
			drawnObject++;
			
			// Instancie le chiffre des centiemes de secondes
			GameObject HundTSecond = (GameObject)Instantiate(Resources.Load("DigitPrefab", typeof(GameObject)));
			HundTSecond.name = "TimerUndredth"+levelNumber;
			HundTSecond.transform.parent = transform;
			HundTSecond.transform.position = new Vector3(0.2f, 2.38f-(levelNumber-pageAdding), 0);
			HundTSecond.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
			HundTSecond.GetComponent<DestroyButton>().RefreshCallerScript = transform;
			HundTSecond.renderer.material.mainTexture = UnitSecond.GetComponent<TextureScript>().textures[hundTSecond];
			drawnObject++;
		}
	}
	
	// Show the refreshed scene
	public void RefreshPage()
	{
		// Only raises the flag. The teardown and redraw happen in the spawned objects'
		// DestroyButton updates, so nothing changes on screen until their next frame.
		refreshCalled = true;
	}
}
