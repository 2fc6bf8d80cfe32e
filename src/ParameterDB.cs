/*
 * Plain holder pairing an ID and name with an integer value.
 */
namespace DriveDemo
{
    public class ParameterDB
    {
        public int ID { set; get; }
        public string Name {set; get;}
        public int Value { set; get; }

        public ParameterDB()
        {
        }
    }
}
