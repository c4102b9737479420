/*
 * Keeps the cell object hidden until a "Player"-tagged collider enters this trigger, then shows
 * it.
 */
using UnityEngine;

public class Cell : MonoBehaviour
{
    public GameObject cell;
    private void Start()
    {
        cell.SetActive(false);
    }
    private void OnTriggerEnter(Collider col)
    {
        if(col.CompareTag("Player"))
        {
            cell.SetActive(true);
        }
    }
}
