namespace DalraRex.Model { public class sbyyEntity {} }
