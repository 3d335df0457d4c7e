using System.Collections.Generic;
using Newtonsoft.Json;

// The server's JSON shapes: what WSHandler sends and what it parses back.

public class PersonData
{
    public long Id;
    public string Name, Lastname, Email;
    public bool Gender;
    public string Born, Picture;
}

public class UserData
{
    public long Id;
    public string Email, Password;
    public PersonData Coordinator;
    public List<CaseStudyData> CaseStudies;

    public static UserData FromJson(string json)
    {
        return JsonConvert.DeserializeObject<UserData>(json);
    }
}

public class CaseStudyData
{
    public long Id;
    public string Creation, Music;
    public PersonData Person;
    public List<InterviewData> Interviews;
    public List<ExerciseData> Exercises;
}

public class InterviewData
{
    public long Id;
    public int Rol;
    public string Answers, Creation;
    public PersonData Interviewed;

    public static InterviewData FromJson(string json)
    {
        return JsonConvert.DeserializeObject<InterviewData>(json);
    }
}

public class ExerciseData
{
    public long Id;
    public int Numbers, Times, Duration, Help;
    public bool Didit;
    public string Properties, Creation, Changed;

    public static ExerciseData FromJson(string json)
    {
        return JsonConvert.DeserializeObject<ExerciseData>(json);
    }
}

public class AppsData
{
    public string Name, Languages, Devices, Description, StrongPoints, WeakPoints, Price, Coin, Platforms;
    public double Score;

    public static List<AppsData> FromJson(string json)
    {
        return JsonConvert.DeserializeObject<List<AppsData>>(json);
    }
}

/// <summary>
/// A case study to store on the server, under the user with that email.
/// </summary>
public class CaseStudy2WS : CaseStudyData
{
    public string User;

    public CaseStudy2WS(CaseStudy cs)
    {
        User = cs.user;
        Id = cs.id;
        Creation = cs.creation;
        Music = cs.music;
        Person = cs.person.ToData();
    }
}

/// <summary>
/// An interview to store on the server, under the case study with that server id.
/// </summary>
public class Interview2WS : InterviewData
{
    public long CaseStudyId;

    public Interview2WS(Interview i, CaseStudy cs)
    {
        CaseStudyId = cs.id;
        Id = i.id;
        Rol = i.rol;
        Answers = i.answers;
        Creation = i.creation;
        Interviewed = i.interviewed.ToData();
    }
}

/// <summary>
/// An exercise to store on the server, under the case study with that server id.
/// </summary>
public class Exercise2WS : ExerciseData
{
    public long CaseStudyId;

    public Exercise2WS(Exercise e, CaseStudy cs)
    {
        CaseStudyId = cs.id;
        Id = e.id;
        Numbers = e.numbers;
        Times = e.times;
        Duration = e.duration;
        Didit = e.didit;
        Help = e.help;
        Properties = e.properties;
        Creation = e.creation;
        Changed = e.changed;
    }
}

/// <summary>
/// Sign-up (flag "NO": the email must be new) or restore (no flag: email and password must match).
/// </summary>
public class User2WS
{
    public string email;
    public string password;
    public string flag;

    public User2WS(string email, string password)
    {
        this.email = email;
        this.password = password;
    }

    public User2WS(string email, string password, string flag) : this(email, password)
    {
        this.flag = flag;
    }
}

/// <summary>
/// Asks for the recommended apps of one category for a case study.
/// </summary>
public class TestResData
{
    public int caseStudyId;
    public int category;

    public TestResData(int caseStudyId, int category)
    {
        this.caseStudyId = caseStudyId;
        this.category = category;
    }
}
