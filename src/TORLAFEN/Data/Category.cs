/*
 * Decides whether two user categories are compatible. They are compatible when the IDs are equal,
 * or when the cached names match case-insensitively on their first three characters, or on the
 * whole name when either is two characters or fewer.
 */
using System;
using System.ComponentModel;

namespace TORLAFEN.Data
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class Category : NamedEntity
   {
      public static bool AreCategoriesCompatible(int categoryId1, int categoryId2) {
         if (categoryId1 == categoryId2)
            return true;
         
         var category1 = Cache.Get<Category>(categoryId1);
         var category2 = Cache.Get<Category>(categoryId2);

         // Both IDs must be in the cache; the message names the first one that is missing.
         if (category1 == null || category2 == null)
            throw new Exception(string.Format("User category id: {0} not found", category1 == null ? categoryId1 : categoryId2));

         if (category1.Name.Length <= 2 || category2.Name.Length <= 2)
            return category1.Name.ToUpper() == category2.Name.ToUpper();
         
         // Example: "Gold A" and "GOLD B" both give "GOL", so they are compatible.
         return category1.Name.ToUpper().Substring(0, 3) == category2.Name.ToUpper().Substring(0, 3);
      }
   }
}
