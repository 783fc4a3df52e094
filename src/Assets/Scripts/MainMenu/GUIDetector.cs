using UnityEngine;

public class GUIDetector : MonoBehaviour
{
	public Ray ray;
	public RaycastHit hit;
	private string _GUIName;
	
	// valeur de retour du raycast
	private int _clickReturn;
	
	public GameObject pauseManager;
	
	// Initialise le retour du click en 0
	void Start()
	{
		_clickReturn = 0;
	}
	
	// On check toutes les frames si le joueur clique, on récupère les infos du raycast de la pos de la souris. Si collision
	void Update()
	{
		// -2 marks a frame with no click, or a click that hits no FireScript within 100 units.
		_clickReturn = -2;
		if(Input.GetMouseButtonDown(0))
		{
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hit, 100)){
				if(hit.collider.GetComponent<FireScript>()){
					// On récupère la valeur retournée par le fire
					_clickReturn = hit.collider.GetComponent<FireScript>().Fire();
				}
			}
		}
		
		// Si la valeur retournée par le fire est correcte, on refresh la liste
		if(_clickReturn != 0 && _clickReturn != 2  && _clickReturn != -2)
		{
			// Any other return value is added to the page, and the setter caps it at the last
			// page.
			GetComponent<DisplayLevel>().CurrentPage += _clickReturn;
			GetComponent<DisplayLevel>().RefreshPage();
		}
		else if(_clickReturn == 2) {
			// pauseManager must hold a PauseManager, or a return of 2 throws here.
			pauseManager.GetComponent<PauseManager>().UnpauseGame();
		}
	}
}
