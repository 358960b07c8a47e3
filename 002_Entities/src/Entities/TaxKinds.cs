/*
 * Pairs a code with a name in two plain string properties that start null and are never checked.
 */
namespace Entities
{
   public class TaxKinds
    {
       private string code_;
       public string code
       {
           get { return code_; }
           set { code_ = value; }
       }
       private string name_;
       public string name
       {
           get { return name_; }
           set { name_ = value; }
       }
    }
}
