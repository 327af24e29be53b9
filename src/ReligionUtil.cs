 /*
  * Gives a fixed three-way rating between two Religion values as an extension method. The outer
  * switch picks the caller's religion and an inner switch expression looks up the other one. Each
  * row is written out by hand, so swapping the arguments need not flip the sign: FlakingosWitness
  * against Satanist gives -1, while Satanist against FlakingosWitness gives 0.
  */
 using UnityEngine;
 
 public static class ReligionUtil
 {
     /// <summary>
     /// Returns -1 if the current religion is inferior to the given religion,
     /// 0 if neutral, 1, if it's superior.
     /// </summary>
     public static int GetComparison(this Religion religion, Religion otherReligion)
     {
         // Example: Religion.Christian.GetComparison(Religion.Satanist) takes the Christian row
         // and returns 1, and Satanist against Rastafari returns -1.
         switch (religion) 
         {
             // None on either side always yields 0, since every row below also maps None to 0.
             case Religion.None:
                 return 0;
             case Religion.FlakingosWitness:
                 // The discard arm in each row covers values outside the named members, such as an
                 // integer cast to Religion, and rates them neutral.
                 return otherReligion switch
                 {
                     Religion.None => 0,
                     Religion.FlakingosWitness => 0,
                     Religion.Christian => 0,
                     Religion.Scientologist => 0,
                     Religion.Satanist => -1,
                     Religion.Pastafari => -1,
                     Religion.Rastafari => 1,
                     _ => 0
                 };
             case Religion.Christian:
                 return otherReligion switch
                 {
                     Religion.None => 0,
                     Religion.FlakingosWitness => 0,
                     Religion.Christian => 0,
                     Religion.Scientologist => -1,
                     Religion.Satanist => 1,
                     Religion.Pastafari => -1,
                     Religion.Rastafari => 1,
                     _ => 0
                 };
             case Religion.Scientologist:
                 return otherReligion switch
                 {
                     Religion.None => 0,
                     Religion.FlakingosWitness => 0,
                     Religion.Christian => 1,
                     Religion.Scientologist => 1,
                     Religion.Satanist => -1,
                     Religion.Pastafari => -1,
                     Religion.Rastafari => 1,
                     _ => 0
                 };
             case Religion.Satanist:
                 return otherReligion switch
                 {
                     Religion.None => 0,
                     Religion.FlakingosWitness => 0,
                     Religion.Christian => 1,
                     Religion.Scientologist => 1,
                     Religion.Satanist => 0,
                     Religion.Pastafari => 0,
                     Religion.Rastafari => -1,
                     _ => 0
                 };
             case Religion.Pastafari:
                 return otherReligion switch
                 {
                     Religion.None => 0,
                     Religion.FlakingosWitness => 1,
                     Religion.Christian => 1,
                     Religion.Scientologist => 1,
                     Religion.Satanist => 0,
                     Religion.Pastafari => 0,
                     Religion.Rastafari => -1,
                     _ => 0
                 };
             // Rastafari loses to every named religion except Pastafari, which it beats, and
             // itself, which is neutral.
             case Religion.Rastafari:
                 return otherReligion switch
                 {
                     Religion.None => 0,
                     Religion.FlakingosWitness => -1,
                     Religion.Christian => -1,
                     Religion.Scientologist => -1,
                     Religion.Satanist => -1,
                     Religion.Pastafari => 1,
                     Religion.Rastafari => 0,
                     _ => 0
                 };
         }
         // Reached only when religion matches no case, which for this enum means a value outside
         // its named members; the result is neutral.
         return 0;
     }
 }
