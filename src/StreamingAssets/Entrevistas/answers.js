// Answers travel as one text: the JSON of the fields, by name.
function getAnswers() {
  var answers = {};
  document.querySelectorAll("textarea").forEach(function (f) { answers[f.name] = f.value; });
  return JSON.stringify(answers);
}
function setAnswers(text) {
  var answers = text ? JSON.parse(text) : {};
  document.querySelectorAll("textarea").forEach(function (f) { f.value = answers[f.name] || ""; });
}
