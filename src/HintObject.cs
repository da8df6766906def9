/*
 * Moves a spawned hint marker in world space toward a chosen cell, then calls the cell's Hint,
 * clears the controller's drawing state and paint stack, and removes itself. Initialize fixes the
 * target and starts Move on the GameplayController instance, so the coroutine runs on that object
 * rather than on the marker.
 */
using UnityEngine;
using System.Collections;

public class HintObject : MovingObject
{
    [SerializeField]
    private Cell currentCell;
    [SerializeField]
    private Vector3 currentPosition;

    // Свойства
    public Cell CurrentCell
    {
        get
        {
            return currentCell;
        }
        set
        {
            currentCell = value;
        }
    }
    public Vector3 CurrentPosition
    {
        get
        {
            return currentPosition;
        }
        set
        {
            currentPosition = value;
        }
    }

    /// <summary>
    /// Метод иниализации подсказки. Обновляет конечную позицию и начальную позицию
    /// </summary>
    public void Initialize(Vector3 position, Cell cell)
    {
        // Only x and y come from the cell; the marker keeps its own z, so its path stays in its
        // own plane.
        FinishPosition = new Vector3(position.x, position.y, this.transform.position.z);
        CurrentPosition = this.transform.position;
        CurrentCell = cell;
        // Начинаем движение
        GameplayController.Instance.StartCoroutine(Move());
    }
    /// <summary>
    /// Корутин движения подсказки, после завершения закрашивает нужную ячейку а после уничтожает подсказку
    /// </summary>
    new public IEnumerator Move()
    {
        // Speed is a step per frame, not per second. MoveTowards returns the target exactly once
        // within one step, which ends the loop; Speed must be positive for that to happen.
        while (this.gameObject.transform.position != FinishPosition)
        {
            this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, FinishPosition, Speed);
            yield return null;
        }
        // The marker is hidden at once but destroyed only one second later.
        this.gameObject.SetActive(false);
        AudioController.PlaySound(AudioKey.Hint1);
        CurrentCell.Hint();
        GameplayController.Instance.Drawing = false;
        GameplayController.Instance.CurrentDrawingType = DrawingType.None;
        GameplayController.Instance.ResetPaintStack();
        yield return new WaitForSeconds(1f);
        Destroy(this.gameObject);
    }
}
