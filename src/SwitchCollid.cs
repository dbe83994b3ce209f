using UnityEngine;

public class SwitchCollid : MonoBehaviour
{
    public Doors doors;
	// Use this for initialization
	void Start()
	{	
	}
	
	// Update is called once per frame
	void Update()
	{	
	}

    void OnTriggerEnter(Collider collid)
    {  
        // Assumes the colliding object sits two levels below a Person.
        Person person = collid.transform.parent.parent.GetComponent<Person>();
        if(person.Environment.partyPeople.IsCollisionEnabled && person.isSticked() && person.isAlive())
        {        
            doors.handleSwitch();   
        }
    }
}
