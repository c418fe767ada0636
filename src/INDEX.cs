/*
 * A cell of the letter grid: row i, column j.
 */
public class INDEX
{
    public int i;
    public int j;

    public INDEX(int i, int j)
    {
        this.i = i;
        this.j = j;
    }
}
