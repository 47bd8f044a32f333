using System; namespace Common.Exceptions { public class Md5VerifyFailedException : Exception { }
}
