/*
 * Keeps at most one Environment instance per player in a static dictionary keyed by PlayerID, and
 * rebuilds, looks up or destroys it on request. Initialize must run first: it creates the
 * dictionary with a null entry for every PlayerID, and the other methods index it directly.
 * CreateCurrentEnvironment replaces a player's environment with a fresh copy of the prefab,
 * parented under that player's manager and moved to a per-player layer.
 */
using UnityEngine;

using System.Collections.Generic;


public class EnvironmentFactory : MonoBehaviour {

    public static Dictionary<PlayerID, Environment> currentPlayerEnvironments;
    public static void Initialize()
    {
        // Calling this again replaces the dictionary without destroying any existing environments.
        currentPlayerEnvironments = new Dictionary<PlayerID, Environment>();
        foreach (PlayerID playerId in System.Enum.GetValues(typeof(PlayerID)))
        {
            InitializeEnvironment(playerId);
        }
    }

    private static void InitializeEnvironment (PlayerID playerId)
    {
        currentPlayerEnvironments.Add(playerId, null);
    }

    public static Environment CreateCurrentEnvironment(PlayerID playerID)
    {
        if (currentPlayerEnvironments[playerID] != null)
        {
            Destroy(currentPlayerEnvironments[playerID].gameObject);
        }

        GameObject environmentObject = (GameObject)Instantiate(GameEngine.Instance.environmentPrefab.gameObject);
        environmentObject.transform.SetParent(GameManager.Instance.GetPlayerManager((int)playerID).transform);

        currentPlayerEnvironments[playerID] = environmentObject.GetComponent<Environment>();
        // PlayerId and the layer are both set before Initialize, so the environment's own setup
        // already sees them.
        currentPlayerEnvironments[playerID].PlayerId = playerID;

        // Example: a player whose id casts to 2 lands on layer 17; Unity's highest layer is 31, so
        // 15 plus the largest id has to stay within that.
        SetLayer(currentPlayerEnvironments[playerID].gameObject, 15 + (int)playerID);
        
        currentPlayerEnvironments[playerID].Initialize();
        return currentPlayerEnvironments[playerID];
    }

    public static void SetLayer(GameObject obj, int layer)
    {
        obj.layer = layer;
        // GetComponentsInChildren includes the object itself and skips inactive children by
        // default.
        foreach (Transform child in obj.GetComponentsInChildren<Transform>())
        {
            child.gameObject.layer = layer;
        }
    }

    public static void InitializeCurrentEnvironment(PlayerID playerID)
    {
        CreateCurrentEnvironment(playerID);
    }

    /// <summary>
    /// Publicly-accessible environment retrieval function.
    /// </summary>
    /// <returns>A reference to the current environment.</returns>
    /// <param name="playerId">Id of the player to retrieve Environment for</param>
    public static Environment GetEnvironment(PlayerID playerId = PlayerID.One)
    {
        return currentPlayerEnvironments[playerId];
    }

    /// <summary>
    /// Destroys all the Environment objects under the root.
    /// </summary>
    public static void DestroyEnvironments()
    {
        if(currentPlayerEnvironments != null && currentPlayerEnvironments.Count > 0)
        {
            // Casts loop indices to PlayerID, so this relies on the ids being 0 through Count
            // minus 1.
            for(int i = 0; i < currentPlayerEnvironments.Count; i++)
            {
                DestroyEnvironment((PlayerID)i);
            }
        }
    }

    /// <summary>
    /// Destroys the given environment.
    /// </summary>
    public static void DestroyEnvironment(PlayerID playerId = PlayerID.One)
    {
        // Throws if Initialize has not run, because the dictionary is then null.
        if (currentPlayerEnvironments[playerId] != null)
        {
            OnDestroyEnvironment(playerId);
        }
    }

    public static void OnDestroyEnvironment(PlayerID playerId)
    {
        Destroy(currentPlayerEnvironments[playerId].gameObject);
    }

}
