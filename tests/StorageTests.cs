/*
 * Inserts a full user tree through WSHandler: a coordinator, and one case study with a person, an
 * interview and an exercise. It reads the tree back by email and password into
 * E0_Logic_Main.cUser, checks that each field survives, and then clears every table.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class StorageTests
{
    [Fact]
    public void Users_tree_is_stored_read_back_and_removed()
    {
        App app = new App(online: false);
        app.Do("wait 0.1");
        WSHandler ws = Player.Resolve("Main").GetComponent<WSHandler>();
        ws.InsertAllToLocalDB(new UserData
        {
            Id = 7, Email = "tree@example.com", Password = "pw", Coordinator = new PersonData { Id = 8, Name = "Co" },
            CaseStudies = new List<CaseStudyData> { new CaseStudyData {
                Id = 9, Creation = "0", Music = "", Person = new PersonData { Id = 10, Name = "P", Gender = true },
                Interviews = new List<InterviewData> { new InterviewData { Id = 11, Rol = 4, Answers = "{}", Creation = "0", Interviewed = new PersonData { Id = 12, Name = "I" } } },
                Exercises = new List<ExerciseData> { new ExerciseData { Id = 13, Numbers = 2, Times = 3, Duration = 30, Didit = true, Help = 5, Properties = "TTS1", Creation = "0", Changed = "1" } } } }
        });
        // cUser is cleared so the next asserts can show that a failed login leaves it null.
        E0_Logic_Main.cUser = null;
        Assert.False(ws.ReadAllFromLocalDB("tree@example.com", "wrong"));
        Assert.Null(E0_Logic_Main.cUser);
        // Login matches the stored value of User.Hash(email, password), so the plain "pw" fails
        // and the hashed form succeeds.
        Assert.False(ws.ReadAllFromLocalDB("tree@example.com", "pw"));
        Assert.True(ws.ReadAllFromLocalDB("tree@example.com", User.Hash("tree@example.com", "pw")));
        User u = E0_Logic_Main.cUser;
        CaseStudy cs = Assert.Single(u.caseStudies);
        Interview i = Assert.Single(cs.interviews);
        Exercise e = Assert.Single(cs.exercises);
        Assert.Equal(("Co", 9, "P", true, "tree@example.com"), (u.coordinator.name, cs.id, cs.person.name, cs.person.gender, cs.user));
        Assert.Equal((11, 4, "{}", 12, "I"), (i.id, i.rol, i.answers, i.interviewed.id, i.interviewed.name));
        Assert.Equal((13, 2, 3, true, 5, "TTS1", "1"), (e.id, e.numbers, e.times, e.didit, e.help, e.properties, e.changed));

        new Exercise { numbers = 2, times = 1 }.insertDB(cs.idlocal);
        // Two exercises with numbers 2 now exist, with times 3 and 1, so the max is 3; numbers 4
        // has none and gives -2.
        Assert.Equal(3, Exercise.ReadEMaxTimes(cs.idlocal, 2));
        Assert.Equal(-2, Exercise.ReadEMaxTimes(cs.idlocal, 4));

        // Each table is cleared on its own. Afterwards case studies, interviews and exercises read
        // empty, and User.ReadDB throws because no user row is left.
        User.removeAllDB();
        CaseStudy.removeAllDB();
        Person.removeAllDB();
        Interview.removeAllDB();
        Exercise.removeAllDB();
        Assert.Empty(CaseStudy.ReadDB());
        Assert.Empty(Interview.ReadDB(cs.idlocal));
        Assert.Empty(Exercise.ReadDB(cs.idlocal));
        Assert.Throws<InvalidOperationException>(() => User.ReadDB("tree@example.com", "pw"));
    }
}
