/* @desc How DialogData picks its next line
 */
public enum DialogScheme
{
    Random,
    SequenceRepeat,
    SequenceOnce,
    StageIndex
}
