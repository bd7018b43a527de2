/// <summary>
/// Plain field container for a drop: data type, id, treasure color and count.
/// </summary>
public class DropItem
{
   public string dataType;
   public int dataId;
   public int treasureColor;
   public int num;

   public DropItem()
   {
   }
}
