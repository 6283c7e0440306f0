/*
 * Awake spawns grid lines between two corner transforms, one more line than cells on each axis,
 * and stores the cell size in GapFactor. GetPosition and Center use that stored size, so they need
 * Awake to have run. The editor gizmos draw the same lines.
 */
using UnityEngine;

public class GridSystem : MonoBehaviour
{
    [SerializeField]private GameObject _verticalLine, _horizontalLine;
    [SerializeField] private Transform _start, _end;
    [SerializeField] private Vector2 LinesNumber,_offset;
    public Vector2 GapFactor;

    private void Awake()
    {
        // Cell size per axis; for example, start x 0, end x 10 and LinesNumber.x 5 give a gap of
        // 2.
        GapFactor = new Vector2((_end.position.x - _start.position.x) / LinesNumber.x,(_end.position.y-_start.position.y)/LinesNumber.y); 
        for (int i= 0; i <=LinesNumber.x; i++)
        {
         var line=Instantiate(_verticalLine, transform);
         // Vertical lines step along x and shift on y by _offset.y, while horizontal lines shift
         // on x by _offset.x.
         line.transform.position = _start.position + GapFactor.x * i * Vector3.right +_offset.y*Vector3.up;
        }
        for (int i = 0; i <= LinesNumber.y; i++)
        {
         var line = Instantiate(_horizontalLine, transform);
         line.transform.position = _start.position + GapFactor.y * i * Vector3.up+_offset.x*Vector3.right;
        }
    }
    public Vector2 GetSize()
    {
        return new Vector2(LinesNumber.x, LinesNumber.y);
    }
    internal Vector2 GetPosition(Transform t)
    {
        float xpos = t.position.x;
        float ypos = t.position.y;
        float cellX = (xpos - _start.position.x)/GapFactor.x;
        float cellY = (ypos - _start.position.y)/GapFactor.y;
        // Rows are flipped so that row 0 is at the top; with 4 rows, cellY 0.5 gives row 3.
        return new Vector2(Mathf.FloorToInt(cellX), LinesNumber.y-1-Mathf.FloorToInt(cellY));
    }

    internal void Center(Transform t)
    {
        Vector2 pos=GetPosition(t);
        // Reverses the flip to get the bottom-up row, then places t at the cell's middle with z at
        // 0; with a gap of 2 and start 0, column 1 gives x 3.
        pos.y = LinesNumber.y - 1 - pos.y;
        t.position = new Vector3(pos.x*GapFactor.x+_start.position.x+0.5f*GapFactor.x, pos.y * GapFactor.y + _start.position.y+0.5f*GapFactor.y, 0);
    }

    private void OnDrawGizmos()
    {
        // This local copy lets gizmos draw before Awake runs; each line extends 4 units either
        // side.
        Vector2 GapFactor = new Vector2((_end.position.x - _start.position.x) / LinesNumber.x, (_end.position.y - _start.position.y) / LinesNumber.y);
        for (int i = 0; i <= LinesNumber.x; i++)
        {
            Gizmos.DrawLine(_start.position + GapFactor.x * i * Vector3.right + _offset.y * Vector3.up - 4*Vector3.up, _start.position + GapFactor.x * i * Vector3.right + _offset.y * Vector3.up + 4*Vector3.up);
        }
        for (int i = 0; i <= LinesNumber.y; i++)
        {
            Gizmos.DrawLine(_start.position + GapFactor.y * i * Vector3.up + _offset.x * Vector3.right - 4*Vector3.right, _start.position + GapFactor.y * i * Vector3.up + _offset.x * Vector3.right +Vector3.right*4);
        }
    }
}
