// One step of an object sequence of an event (the table CSceneObjSeq works on).
public class SEN_OBJ_SEQ
{
}
