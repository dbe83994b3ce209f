using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the guests of an environment: each one fits the world it comes to, a special one (with an
/// ability) when asked. Picks come from the environment's seeded randomizer, so every online client
/// sees the same guests.
/// </summary>
public class PeopleGenerator : MonoBehaviour
{
    public Person[] peoplePrefabs;
    public Person[] specialPrefabs;

    protected Environment environment;
    protected List<Person> generated = new List<Person>();
    protected Color currentColor = Color.white;

    public void SetEnvironment(Environment env)
    {
        environment = env;
    }

    public Person getNextPerson(int worldIndex, bool special)
    {
        List<Person> fitting = Fitting(special ? specialPrefabs : peoplePrefabs, worldIndex);
        if (fitting.Count == 0)
            fitting = Fitting(peoplePrefabs, worldIndex);

        Person prefab = fitting[(int)(environment.Randomizer.NextDouble() * fitting.Count)];
        Person person = Instantiate(prefab);
        person.setColor(currentColor);

        generated.RemoveAll(p => p == null);
        generated.Add(person);
        return person;
    }

    protected List<Person> Fitting(Person[] prefabs, int worldIndex)
    {
        List<Person> fitting = new List<Person>();
        foreach (Person p in prefabs)
        {
            if (p.isProperForLevel(worldIndex))
                fitting.Add(p);
        }
        return fitting;
    }

    /// <summary>
    /// Guests still on their way take the level's colour with the chain.
    /// </summary>
    public void changeColor(Color cl)
    {
        currentColor = cl;
        foreach (Person p in generated)
        {
            if (p != null && !p.isSticked())
                p.setColor(cl);
        }
    }
}
