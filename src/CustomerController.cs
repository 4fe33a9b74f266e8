/*
 * Forwards five game events to the two queued customers, switching them between walking, idle and
 * taking the cake. Move events start the walk loop, and the matching completed-move events return
 * that customer to idle. CustomerReciveCakeEvent is raised by ChefController when its give-cake
 * animation ends; it makes the current customer take the cake and then walk out through
 * CustomerAnimation's completion handler.
 */
using UnityEngine;

public class CustomerController : MonoBehaviour {
	public CustomerAnimation currentCustomer;
	public CustomerAnimation nextCustomer;
	public CustomerAnimation tempCustomer;

	// Use this for initialization
	void Start () {
		// Each listener added here is removed in OnDestroy, so a destroyed controller receives no
		// further events.
		EventManager.Instance.AddListener<CurrentCustomerMoveEvent> (OnCurrentCustomerMoveEvent);
		EventManager.Instance.AddListener<NextCustomerMoveEvent> (OnNextCustomerMoveEvent);
		EventManager.Instance.AddListener<CompletedMoveNextEvent> (OnCompletedMoveNextEvent);
		EventManager.Instance.AddListener<CompleteMoveCurEvent> (OnCompleteMoveCurEvent);
		EventManager.Instance.AddListener<CustomerReciveCakeEvent> (OnCustomerReciveCakeEvent);
	}

	private void OnDestroy() {
		EventManager.Instance.RemoveListener<CurrentCustomerMoveEvent> (OnCurrentCustomerMoveEvent);
		EventManager.Instance.RemoveListener<NextCustomerMoveEvent> (OnNextCustomerMoveEvent);
		EventManager.Instance.RemoveListener<CompletedMoveNextEvent> (OnCompletedMoveNextEvent);
		EventManager.Instance.RemoveListener<CompleteMoveCurEvent> (OnCompleteMoveCurEvent);
		EventManager.Instance.RemoveListener<CustomerReciveCakeEvent> (OnCustomerReciveCakeEvent);
	}

	void OnCurrentCustomerMoveEvent(CurrentCustomerMoveEvent data){
		currentCustomer.SetAniMove ();
	}

	void OnNextCustomerMoveEvent(NextCustomerMoveEvent data){
		nextCustomer.SetAniMove ();
	}

	void OnCompletedMoveNextEvent(CompletedMoveNextEvent data){
		nextCustomer.SetAniIdle ();
	}

	void OnCompleteMoveCurEvent(CompleteMoveCurEvent data){
		currentCustomer.SetAniIdle ();
	}

	void OnCustomerReciveCakeEvent(CustomerReciveCakeEvent data){
		currentCustomer.SetAniReciveCake ();
	}

	// Update is called once per frame
	void Update () {
		
	}
}
